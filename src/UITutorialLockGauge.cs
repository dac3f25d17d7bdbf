/*
 * Tutorial gauge that fills while the player presses near it and holds the pointer still, and
 * plays fail animations when the pointer drifts or is released. Update runs the whole gesture from
 * mouse input. A press within range starts it, each held frame either adds unscaled time to both
 * sliders or fails, and a release fails it.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;



	public class UITutorialLockGauge : MonoBehaviour
	{
		public Animator SelfAnim;
		public Animator Fail;
		public Slider GaugeBar;
		public Slider Circle;

		float elapsedTime;

		bool touched = false;


		Vector3 lockCheckPos;

		/// <summary>
		/// Each enable resets both sliders to 0 and replays the Fail animator's OnEnable state.
		/// </summary>
		private void OnEnable()
		{
			this.GaugeBar.gameObject.SetActive(true);
			this.GaugeBar.value = 0;

			this.Circle.gameObject.SetActive(true);
			this.Circle.value = 0;

			this.Fail.gameObject.SetActive(true);
			this.Fail.Play("OnEnable");
		}

		void Update()
		{
			if(Input.GetMouseButtonDown(0))
			{
				this.elapsedTime = 0;

				this.lockCheckPos = App.Instance.LobbyCamera.ScreenToWorldPoint(Input.mousePosition);
				this.lockCheckPos.z = this.transform.position.z; //Z off
				var dist = (this.lockCheckPos - this.transform.position).magnitude;
				
				// A press counts only within 1.9 world units of this object in its own Z plane,
				// though elapsedTime is reset on every press, even one out of range.
				if(dist < 1.9f)
				{
					this.SelfAnim.Play("DragGauge_Touch");
					this.touched = true;
				}
			}

			if(Input.GetMouseButton(0))
			{
				if(!this.touched) return;

				var curPos = App.Instance.LobbyCamera.ScreenToWorldPoint(Input.mousePosition);
				curPos.z = this.lockCheckPos.z;
				var dd = (curPos - this.lockCheckPos).magnitude;	// 시작위치와 현재 위치의 차이

				// Drift is measured from the press point, not the gauge centre; the Slider clamps
				// values beyond its maximum.
				if(dd < BeastSpirit.LockDragThreshold)
				{
					this.elapsedTime += Time.unscaledDeltaTime;

					this.GaugeBar.value = this.elapsedTime;
					this.Circle.value = this.elapsedTime;
				}
				else
				{
					this.LockFail();
				}
			}

			if(this.touched && Input.GetMouseButtonUp(0))
			{
				this.LockFail();
			}
		}

		void LockFail()
		{
			Fail.Play("FadeOut");

			this.SelfAnim.Play("DragGauge_FadeOut");

			this.touched = false;
		}
	}
