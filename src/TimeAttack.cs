using UnityEngine;

/// <summary>
/// A speed run over a range of stages: it starts on entering the start stage and shows its time on
/// reaching the finish stage; a stage jump breaks it.
/// </summary>
public class TimeAttack
{
    protected long checkStartStage;
    protected long checkFinishStage;
    protected eTimeAttackType timeAttackType;

    private float startTime;

    public bool IsRecording { get; private set; }
    public float ElapsedSeconds { get { return Time.unscaledTime - startTime; } }

    public virtual void Initialize()
    {
        IsRecording = false;
    }

    public void CheckStage(long stage, bool isJump, UITimeAttack ui)
    {
        if (IsRecording && isJump)
        {
            IsRecording = false;
            ui.ShowRecordCancelUI();
        }

        if (IsRecording && stage == checkFinishStage)
        {
            IsRecording = false;
            ui.ShowRecordFinishUI(checkStartStage, checkFinishStage, ElapsedSeconds / 60.0);
        }
        else if (!IsRecording && stage == checkStartStage)
        {
            IsRecording = true;
            startTime = Time.unscaledTime;
            ui.ShowRecordStartUI(checkStartStage, checkFinishStage);
        }
    }
}
