/// <summary>
/// The episode by which UITutorial.StartScenario finds a scenario, matching its EpisodeTitle.
/// </summary>
public enum eTutorial
{
}
