/*
 * Runs a step-by-step tutorial that points a finger graphic at things on screen. ShowTutorial acts
 * only when the requested step equals the player's current step. Coroutines then slide the finger
 * from a start toward a target, again and again, until that step changes. FinishStep advances the
 * stored step, cancels a pending finger show, hides the finger and starts follow-ups, such as
 * cloning a doge or closing the first stage. On Start, players past the first stage skip to
 * max-doge-level checks that unlock speed-up, shop and the rate popup. Everyone else gets the UI
 * put into tutorial mode.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;


public class ToturialSystem : MonoBehaviour {
	[SerializeField]  private Transform TransformFinger;
	
	/// <summary>
	/// Taken from the finger in Start; each coroutine waits until its animation is non-null before
	/// using it.
	/// </summary>
	UnityArmatureComponent FingerUAC;

	const float DELAY = 0.5f;
	
	/// <summary>
	/// Max doge levels that trigger features. CheckNewDogeTutorial compares them with ==, so it
	/// fires only at that exact level, while CheckOpenSpeed uses &gt;=.
	/// </summary>
	const int OpenSpeed_MaxDogeLv = 4;
	const int OpenShop__MaxDogeLv = 6;
	const int RatePopup_MaxDogeLv = 7;

	const float SHORT_MOVE_SPEED = 3f;
	const float LONG_MOVE_SPEED = 6f;

	/// <summary>
	/// If the horizontal gap from start to end exceeds this, the faster speed is used: with org.x 0
	/// and end.x 3, the gap 3 &gt; 2.5 gives 6 units per second.
	/// </summary>
	const float Distance = 2.5f;
    void Start() {
		FingerUAC = TransformFinger.GetComponent<UnityArmatureComponent>();

		SingletonMono<UISystem>.Instance.CheckButtonStatus();

		if (Singleton<PlayerDataSystem>.Instance.IsFinish_One_Stage) {
			HideFinger();
			CheckNewDogeTutorial();
			CheckOpenSpeed();
		}
		else {
			SingletonMono<UISystem>.Instance.TutorialingSet(true);
		}
	}
	
	/// <summary>
	/// Calls made for a step that is not current do nothing, so callers can offer several steps and
	/// only the matching one shows.
	/// </summary>
	public void ShowTutorial(eToturialStep step, Vector3 fingerPos) {
		eToturialStep curr = Singleton<PlayerDataSystem>.Instance.CurrStep;
		if (curr == step) {
			TransformFinger.position = fingerPos;

			// Delayed so the finger appears only after DELAY; FinishStep cancels this if the step
			// ends first.
			Invoke("ShowFinger", DELAY);

			if(step==eToturialStep.s2_Buy_2ndDog)
				SingletonMono<UISystem>.Instance.SetTutorialBuy(true);

			if (step == eToturialStep.s3_Fuse)
				ShowTutorialFuse(step);

			if (step == eToturialStep.s4_DragDogToRace)
				StartCoroutine(ShowTutorialDragToRace(step));

			if (step == eToturialStep.s9_Fuse)
				ShowTutorialFuse(step);

			if (step == eToturialStep.s10_DragDogToRace)
				StartCoroutine(ShowTutorialDragToRace(step));

			if (step == eToturialStep.s13_RatePopup) {
				StartCoroutine(CheckToPopupRate());
				SingletonMono<UISystem>.Instance.ShowButtonIAP();
			}
		}
	}

	/// <summary>
	/// Waits one fixed update, then for TipsNewDoge to close, then for TipsLevelUp to close, and
	/// only then shows the rate popup.
	/// </summary>
	IEnumerator CheckToPopupRate() {
		yield return new WaitForFixedUpdate();

		while (UIStation.Canvas<TipsNewDoge>().IsOpen)
			yield return new WaitForFixedUpdate();

		while (UIStation.Canvas<TipsLevelUp>().IsOpen)
			yield return new WaitForFixedUpdate();

		UIStation.Canvas<PopupRate>().Show();
	}

	void ShowFinger() { TransformFinger.gameObject.SetActive(true); }
	void HideFinger() { TransformFinger.gameObject.SetActive(false); }

	public void FinishStep(eToturialStep step) {
		// Finish_All and any step other than the current one are ignored, so repeated or stale
		// calls change nothing.
		if (step == eToturialStep.Finish_All)
			return;

		if (step != Singleton<PlayerDataSystem>.Instance.CurrStep)
			return;

		Singleton<PlayerDataSystem>.Instance.FinishStep(step);

		// A finger still waiting on ShowTutorial's delay is not shown for the finished step.
		CancelInvoke("ShowFinger");
		HideFinger();
		Debug.Log(string.Format("FinishStep({0}) => {1}", step, Singleton<PlayerDataSystem>.Instance.CurrStep));

		if (step == eToturialStep.s6_RecallDog) {
			// Clones the level-2 doge of the current stage once the dog has been recalled.
			string newID = TableStation.Load<DogeTable>().LevelToID(SingletonMono<GameSystem>.Instance.NowStage, 2);
			SingletonMono<CloneSystem>.Instance.TutorialCloneDoge(newID);
		}
		else if(step == eToturialStep.s10_DragDogToRace) {
			Finish_One_Stage();
			// Recursive call; it only advances if PlayerDataSystem's current step is now
			// Finish_One_Stage.
			FinishStep(eToturialStep.Finish_One_Stage);
		}
	}

	void Finish_One_Stage() {
		HideFinger();

		var doge = SingletonMono<PlaceSystem>.Instance.GetOnRaceDoge();
		// Re-enables the 2D box collider of the doge currently on the race.
		doge.GetComponent<BoxCollider2D>().enabled = true;

		SingletonMono<UISystem>.Instance.TutorialingSet(false);
	}

	/// <summary>
	/// A box appearing ends s7 and points at the box for s8. Otherwise the clone is done, and
	/// whichever drag step, s4 or s10, is current gets shown.
	/// </summary>
	public void CheckCloneDogeTutorial(bool isBoxing, Vector3 pos) {
		if (isBoxing) {
			FinishStep(eToturialStep.s7_NewBox);
			ShowTutorial(eToturialStep.s8_BoxClick, pos);
		}
		else {
			// 箱子消失時表示複製完成
			ShowTutorial(eToturialStep.s4_DragDogToRace, pos);
			ShowTutorial(eToturialStep.s10_DragDogToRace, pos);
		}
	}
	public void CheckNewDogeTutorial() {
		if (Singleton<PlayerDataSystem>.Instance.IsFinishTutorialAll)
			return;

		eToturialStep currStep = Singleton<PlayerDataSystem>.Instance.CurrStep;
		string id = Singleton<PlayerDataSystem>.Instance.GetMaxDogeID();
		int lv = TableStation.Load<DogeTable>().Level(id);
		
		if (lv == OpenSpeed_MaxDogeLv) {
			// At exactly level 4 the speed button is active only while a doge is running on the
			// footprints.
			SingletonMono<UISystem>.Instance.ActiveButtonSpeedUp(SingletonMono<FootPrintGroup>.Instance.HasDogeRun);
		}

		if (lv == OpenShop__MaxDogeLv) {
			SingletonMono<UISystem>.Instance.ShowButtonShop();
			ShowTutorial(eToturialStep.s12_OpenShop, SingletonMono<UISystem>.Instance.FingerOnButtonShopPos);
		}

		if (lv == RatePopup_MaxDogeLv)
			ShowTutorial(eToturialStep.s13_RatePopup, Vector3.zero);
	}

	public void CheckOpenSpeed() {
		string id = Singleton<PlayerDataSystem>.Instance.GetMaxDogeID();
		int lv = TableStation.Load<DogeTable>().Level(id);
		SingletonMono<UISystem>.Instance.ActiveButtonSpeedUp(lv >= OpenSpeed_MaxDogeLv);
	}

	#region 教學動畫表演

	/// <summary>
	/// Uses the same DELAY as the Invoke, then freezes the finger animation on frame 0. It slides
	/// the finger right toward one unit past the footprint group at its starting height, snapping
	/// back when it reaches end.x. When the step changes, the animation resumes.
	/// </summary>
	IEnumerator ShowTutorialDragToRace(eToturialStep step) {
		Vector3 org = TransformFinger.position;
		yield return new WaitForSeconds(DELAY);
		while (FingerUAC.animation == null) {
			yield return new WaitForEndOfFrame();
		}
		string animationName = FingerUAC.animation.animationNames[0];
		FingerUAC.animation.GotoAndStopByTime(animationName, 0);

		var end = SingletonMono<FootPrintGroup>.Instance.transform.position + Vector3.right;
		end.y = org.y;

		TransformFinger.position = org;

		var speed = (end.x - org.x > Distance) ? LONG_MOVE_SPEED : SHORT_MOVE_SPEED;
		while (true) {
			if (Singleton<PlayerDataSystem>.Instance.CurrStep != step) {
				FingerUAC.animation.Play(animationName);
				yield break;
			}

			if (TransformFinger.position.x >= end.x) {
				TransformFinger.position = org;
			}

			yield return new WaitForEndOfFrame();

			// The step uses fixedDeltaTime, not the frame time: at speed 3 and 0.02 s, the finger
			// moves 0.06 units per frame.
			TransformFinger.position = Vector3.MoveTowards(TransformFinger.position, end, speed * Time.fixedDeltaTime);
		}
	}

	void ShowTutorialFuse(eToturialStep step) {

		Doge[] Doges;
		// With fewer than two idle doges no slide runs, though the delayed Invoke still shows the
		// finger.
		if (GetIdleDoges(2, out Doges)) {
			StartCoroutine(ShowTutorialFuse(Doges[0].FINGER_NORMAL_POS, Doges[1].FINGER_NORMAL_POS, step));
		}
	}

	/// <summary>
	/// Scans places in order, skipping empty ones and doges racing, fusing or boxing. It returns
	/// false when fewer than num are found, leaving null entries in the array.
	/// </summary>
	bool GetIdleDoges(int num, out Doge[] doges) {
		var childs = SingletonMono<PlaceSystem>.Instance.TransformsDogePlaces;

		doges = new Doge[num];

		int n = 0;
		for (int i = 0; i < childs.Count; i++) {
			var doge = childs[i].GetComponentInChildren<Doge>();
			if (doge == null)
				continue;

			if (doge.IsOnRace || doge.IsPlayFuse || doge.IsBoxing)
				continue;

			doges[n] = doge; n++;
			if (n >= doges.Length)
				break;
		}

		if (n < doges.Length)
			return false;

		return true;
	}

	public IEnumerator ShowTutorialFuse(Vector3 start, Vector3 end, eToturialStep step) {
		TransformFinger.position = start;
		// Realtime wait, so a zero timeScale does not stall it.
		yield return new WaitForSecondsRealtime(DELAY);
		while (FingerUAC.animation == null) {
			yield return new WaitForEndOfFrame();
		}
		string animationName = FingerUAC.animation.animationNames[0];
		FingerUAC.animation.GotoAndStopByTime(animationName, 0);

		while (true) {
			if (Singleton<PlayerDataSystem>.Instance.CurrStep != step) {
				FingerUAC.animation.Play(animationName);
				yield break;
			}

			// Exact equality works because MoveTowards lands exactly on end once within one step.
			if (TransformFinger.position == end) {
				TransformFinger.position = start;
			}
			yield return new WaitForEndOfFrame();
			TransformFinger.position = Vector3.MoveTowards(TransformFinger.position, end, SHORT_MOVE_SPEED * Time.fixedDeltaTime);
		}
	}
	#endregion

	#region 起跑教學

	/// <summary>
	/// Shows at once with no step check; it runs until GameSystem reports the tip hidden, then
	/// hides the finger.
	/// </summary>
	public void ShowTipDragToRace(Vector3 pos) {
		FingerUAC.transform.position = pos;
		ShowFinger();
		StartCoroutine(ShowTipDragToRace());
	}

	IEnumerator ShowTipDragToRace() {
		SingletonMono<GameSystem>.Instance.ShowTip();

		var org = TransformFinger.position;

		while (FingerUAC.animation == null) {
			yield return new WaitForEndOfFrame();
		}
		string animationName = FingerUAC.animation.animationNames[0];
		FingerUAC.animation.GotoAndStopByTime(animationName, 0);

		var end = GetEndPos(org);
		TransformFinger.position = org;

		var speed = (end.x - org.x > Distance) ? LONG_MOVE_SPEED : SHORT_MOVE_SPEED;
		while (true) {
			if (SingletonMono<GameSystem>.Instance.IsHideTip) {
				FingerUAC.animation.Play(animationName);
				HideFinger();
				yield break;
			}

			if (TransformFinger.position.x >= end.x) {
				TransformFinger.position = org;
			}

			yield return new WaitForEndOfFrame();

			TransformFinger.position = Vector3.MoveTowards(TransformFinger.position, end, speed * Time.fixedDeltaTime);
		}
	}

	Vector3 GetEndPos(Vector3 startPos) {
		Vector3 returnPos = SingletonMono<FootPrintGroup>.Instance.transform.position;
		returnPos.x += 1;

		float minY = SingletonMono<FootPrintGroup>.Instance.FirstFootPos.y;
		// Caps y one below the first footprint. With minY 2 and startPos.y 1.5, the sum 2.5 >= 2
		// gives y = 1. With startPos.y 0, the sum 1 < 2 keeps y = 0.
		if (startPos.y + 1 >= minY) {
			returnPos.y = minY - 1;
		}
		else {
			returnPos.y = startPos.y;
		}

		return returnPos;
	}
	#endregion
}
