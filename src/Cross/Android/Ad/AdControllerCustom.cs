/*
 * Gates the base ad controller's play and enable steps on the inherited Status being non-null.
 * Each override calls the base version only then; otherwise it returns without running any of the
 * judge, load, show, close or finally callbacks passed to Play.
 */
using System;

namespace Cross.Android.Ad
{
	public class AdControllerCustom : AdController
	{
		protected bool JudgeStage {
			get {
				return (Status == null ? false : true);
			}
		}

		public override void Play ()
		{
			if (JudgeStage) {
				base.Play ();
			}
		}
		
		public override void Play (bool load,
		                          bool show,
		                          Action<bool> judgeResult,
		                          Action<bool> loadResult,
		                          Action<bool> showResult,
		                          Action<bool> closeResult,
		                          Action<bool> @finally)
		{
			if (JudgeStage) {
				base.Play (load, show, judgeResult, loadResult, showResult, closeResult, @finally);
			}
		}
		
		protected override void OnEnable ()
		{
			if (JudgeStage) {
				base.OnEnable ();
			}
		}
	}
}
