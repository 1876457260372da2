/*
 * Controls one placed dog on the board. It builds the dog's animated armature and sprites from a
 * saved state, and turns pointer press, drag and release into moving, merging, selling or sending
 * the dog to the race track. It also plays the box, merge and recall animations. The drag handlers
 * share a static drag flag and press counter across all dogs, and OnBeginDrag must store the
 * pointer before OnDrag and OnEndDrag act. On drag end it tries removal first, then the race
 * track, then the slots, and finally tweens the armature back to its home offset.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using DragonBones;

public class Doge : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler, IBeginDragHandler, IEndDragHandler
{
	[SerializeField]    private GameObject PrefabDogeRun;
	public string ID = string.Empty;
	[SerializeField]    private Transform TransformThis;


	[SerializeField]    private SpriteRenderer					SpriteRendererStay;
	[SerializeField]    private SpriteRenderer					SpriteRendererFuseLeft;
	[SerializeField]    private SpriteRenderer					SpriteRendererFuseRight;
	[SerializeField]    private Transform       				TransformFuseLeft;
	[SerializeField]    private Transform       				TransformFuseRight;
	/// <summary>
	/// The wait below uses the same 0.15 s as FuseTweenTime, so each PlayFuse step starts as the
	/// previous tween ends; one cached WaitForSeconds serves every yield.
	/// </summary>
	private float 			FuseTweenTime               		= 0.15f;
	private WaitForSeconds 	WaitForSecondsTween 				= new WaitForSeconds(0.15f);

	/// <summary>
	/// Box object created by CheckBoxing the first time the dog is boxed; it stays null for a dog
	/// that was never boxed.
	/// </summary>
	private Transform 		TransformBox;

	[SerializeField]	private UnityArmatureComponent			UnityArmatureComponentDoge;
	[SerializeField]    private Transform 						TransformDogeAnimate;
						/// <summary>
						/// Offset from the armature to the pointer's world point at drag start, so
						/// the dog keeps its grip instead of jumping under the finger.
						/// </summary>
						private Vector3 						Spacing;
	/// <summary>
	/// Home local offset of the armature under its slot; move-back, recall and merge recovery all
	/// return to it.
	/// </summary>
	private Vector3 DogeAnimateLocalPos                 = new Vector3(0f, -1.4f, 0f);
	private Vector3 DogeAnimateLocalScale               = new Vector3(0.65f, 0.65f, 0.65f);


	[SerializeField]    private GameObject PrefabParticleOpenBox;
	private Vector3 BoxAnimateLocalPos					= new Vector3(0f, -0.5f, 0f);

	[SerializeField]	private GameObject PrefabParicleFuse;
	[SerializeField]	private GameObject PrefabParicleRemove;
	[SerializeField]	private GameObject PrefabParicleShowSmokeBox;
	[SerializeField]	private GameObject PrefabParicleShowSmokeFuse;

	[SerializeField]    private BoxCollider2D BoxCollider2DThis;

	/// <summary>
	/// Tutorial hooks chosen by TutorialSet: ChangeProcess handles a drop on an empty slot and
	/// RecallProcessTutorial runs after a recall finishes.
	/// </summary>
	private delegate void ChangeTutorial(int idx);
	private delegate void RecallTutorial();
	private ChangeTutorial ChangeProcess;
	private RecallTutorial RecallProcessTutorial;


	private readonly Vector3 FINGER_OFFSET_NORMAL 		= new Vector3(1.25f, -0.7f);
	private readonly Vector3 FINGER_OFFSET_RECALL 		= new Vector3(2.00f, -1.25f);
	/// <summary>
	/// Tutorial finger positions: the normal one follows the armature and the recall one follows
	/// the stay sprite, each shifted by a fixed world offset.
	/// </summary>
	public  Vector3	 FINGER_NORMAL_POS
	{
		get
		{
			return TransformDogeAnimate.position + FINGER_OFFSET_NORMAL;
		}
	}
	public  Vector3	 FINGER_RECALL_POS
	{
		get
		{
			return SpriteRendererStay.transform.position + FINGER_OFFSET_RECALL;
		}
	}
	public DogeRun DogeRunMy   {get; private set;}
	public bool IsPlayFuse     {get; private set;}
	public bool IsOnRace       {get; private set;}
	public bool IsBoxing 	   {get; private set;}
	public eBoxType EBoxType   {get; private set;}

	/// <summary>
	/// A dog takes part in a merge only while idle: off the race, unboxed and not already playing a
	/// merge.
	/// </summary>
	public bool CanFuse => !IsOnRace && !IsBoxing && !IsPlayFuse;

	/// <summary>
	/// True while any DOTween tween targets the armature; the input handlers ignore events then, so
	/// a move-back or recall tween is not cut short.
	/// </summary>
	private	bool IsTransformDogeAnimateTweening
    {
        get
        {
			if(TransformDogeAnimate == null)
                return false;
            return DOTween.IsTweening(TransformDogeAnimate);
        }
    }

	/// <summary>
	/// Snapshots state for saving or cloning; race pose and run state are read from DogeRunMy only
	/// while on the race.
	/// </summary>
	public DogePlaceState GetClonePlaceState()
    {
		DogePlaceState dogePlaceState = new DogePlaceState();

		dogePlaceState.ID 		= this.ID;
		dogePlaceState.IsBoxing = this.IsBoxing;
		dogePlaceState.BoxType 	= this.EBoxType;
		dogePlaceState.IsOnRace = this.IsOnRace;

		if(this.IsOnRace)
        {
			dogePlaceState.NowPos 			= DogeRunMy.TransformDogeRun.position;
			dogePlaceState.NowAngle 		= DogeRunMy.TransformDogeRun.rotation;
			dogePlaceState.DogeRunStateNow 	= DogeRunMy.Now;
        }

        return dogePlaceState;
    }

	/// <summary>
	/// Defaults until TutorialSet runs: a drop on an empty slot switches places and a recall has no
	/// tutorial action.
	/// </summary>
	private void Awake()
	{
		ChangeProcess = SwitchDogePlace;
		RecallProcessTutorial = Empty;
	}
	private void Empty()
    {

    }
	private void Empty(int idx)
    {

    }

	/// <summary>
	/// The recall hook applies only up to step s5_RecallDog. Until the first stage is finished, a
	/// drop on an empty slot does nothing, so the dog can only merge or swap.
	/// </summary>
	public void TutorialSet()
    {
        if(Singleton<PlayerDataSystem>.Instance.CurrStep > eToturialStep.s5_RecallDog)
        {
            RecallProcessTutorial = Empty;
        }
        else
        {
            RecallProcessTutorial = TutorialMoveOut;
        }

        if (Singleton<PlayerDataSystem>.Instance.IsFinish_One_Stage)
        {
            GameSystem.Tutorial.CheckOpenButton();
            this.ChangeProcess = SwitchDogePlace;
        }
        else
        {
            this.ChangeProcess = Empty;
        }
    }
    /// <summary>
    /// Given to the race runner as its TutorialShow callback; re-enables this collider so the
    /// recall tap can pass OverlapPoint.
    /// </summary>
    private void ShowTutorial()
    {
        this.GetComponent<BoxCollider2D>().enabled = true;
        GameSystem.Tutorial.ShowTutorial(eToturialStep.s6_RecallDog, FINGER_RECALL_POS, true);
    }

	/// <summary>
	/// Rebuilds the dog from a state: destroys any old armature, loads a new one by the table name
	/// of ID, sets all three sprites, applies the box state and recreates the runner when on race.
	/// PlayFuse calls it with the next ID.
	/// </summary>
	public void SetData(DogePlaceState dogePlaceState)
	{
		if(this.UnityArmatureComponentDoge != null)
        {
			GameObject.Destroy(this.UnityArmatureComponentDoge.gameObject);
        }

		var sortPos = TransformThis.position;
		// Depth sort: z is set to minus y so lower dogs draw in front; for example y = 2 gives z =
		// -2.
		sortPos.z   = -sortPos.y;
		TransformThis.position = sortPos;

		this.ID 			= dogePlaceState.ID;
		var keyArmature 	= TableStation.Load<DogeTable>().Name(ID);
		var prefabObjectDoge	= ResourceStation.Load(eSourceDirectory.Doge, keyArmature, TransformThis);
		TransformDogeAnimate    = prefabObjectDoge.transform;

		TransformDogeAnimate.localPosition = DogeAnimateLocalPos;

		UnityArmatureComponentDoge = TransformDogeAnimate.GetComponent<UnityArmatureComponent>();
		UnityArmatureComponentDoge.animation.Play(null, -1);

		var dogeSprite = ResourceStation.LoadAsset<Sprite>(eSourceDirectory.DogeSprite, TableStation.Load<DogeTable>().Name(ID));
		SpriteRendererStay.sprite 		= dogeSprite;
		SpriteRendererFuseLeft.sprite 	= dogeSprite;
		SpriteRendererFuseRight.sprite 	= dogeSprite;

		this.IsBoxing 	= dogePlaceState.IsBoxing;
		// CheckBoxing reads only IsBoxing, so it can run before IsOnRace and EBoxType are
		// assigned.
		CheckBoxing(dogePlaceState.BoxType);
		this.IsOnRace 	= dogePlaceState.IsOnRace;

		if(this.IsOnRace)
        {
            // While the dog runs, the half-transparent stay sprite marks its spot, the armature is
            // hidden and the slot shows its back tip.
            SpriteRendererStay.color = new Color(1f, 1f, 1f, 0.5f);
			this.DogeRunMy = Instantiate(PrefabDogeRun, dogePlaceState.NowPos, dogePlaceState.NowAngle).GetComponent<DogeRun>();
			this.DogeRunMy.SetDataByReClone(ID, dogePlaceState.DogeRunStateNow);
			this.DogeRunMy.TutorialShow = ShowTutorial;
			SingletonMono<FootPrintGroup>.Instance.MoveInOneDoge();
			TransformDogeAnimate.gameObject.SetActive(false);
            SingletonMono<PlaceSystem>.Instance.ShowShowBackTipsPlace(this.TransformThis.parent, true);
			this.IsOnRace = true;
		}
		this.EBoxType = dogePlaceState.BoxType;

		// Adds the ID to the owned collection if it is not already there.
		CheckNewDogeAdd();

		Singleton<PlayerDataSystem>.Instance.SetMaxDogeID(this.ID);


		GameSystem.Tutorial.CheckCloneDogeTutorial(this.IsBoxing, FINGER_NORMAL_POS);
	}

	/// <summary>
	/// Shared by every dog: downCount counts pointers pressed on any dog, and IsDragging stops a
	/// second dog from starting a drag.
	/// </summary>
	private static int downCount = 0;
	public static bool IsDragging = false;
	public void OnPointerDown(PointerEventData eventData)
	{
		// Incremented before any early return, so the decrement in OnPointerUp stays balanced even
		// when a press is ignored.
		downCount++;
		SingletonMono<GameSystem>.Instance.HideTip();
		if(IsTransformDogeAnimateTweening)
		{
			return;
		}
		// With a popup or tip showing, the press cancels instead: the armature returns home and
		// the highlights and remove button are cleared.
		if(SingletonMono<UISystem>.Instance.HavePopupOrTipsShow())
		{
			AnimationMoveBack();
			SingletonMono<PlaceSystem>.Instance.CancelSameIDPlace();
			SingletonMono<UISystem>.Instance.HideRemoveDoge();
			return;
		}
		if(IsBoxing)
		{
			return;
		}
		if(IsOnRace)
		{
			return;
		}
		if(IsDragging)
		{
			return;
		}
		if(IsPlayFuse)
		{
			return;
		}
		if(!Singleton<PlayerDataSystem>.Instance.CanDragDoge)
		{
			return;
		}
		UsefullMethod.PlayDogeSound(this.ID);
		// Same-ID highlights are shown only for the first finger down.
		if(downCount <= 1)
		{
			SingletonMono<PlaceSystem>.Instance.ShowSameIDPlace(this);
		}

		if(CanRemove)
		{
			SingletonMono<UISystem>.Instance.ShowRemoveDoge();
		}

        SingletonMono<FootPrintGroup>.Instance.Flash();
	}

	/// <summary>
	/// Selling needs the first stage finished and PlaceSystem's IsLast to be false.
	/// </summary>
	private bool CanRemove => !SingletonMono<PlaceSystem>.Instance.IsLast() && Singleton<PlayerDataSystem>.Instance.IsFinish_One_Stage;

	/// <summary>
	/// Pointer that owns this dog's drag; while it is set, drag events from other pointers are
	/// ignored.
	/// </summary>
	private PointerEventData pointerEventData = null;
	public void OnBeginDrag(PointerEventData eventData)
	{
		if(IsTransformDogeAnimateTweening)
		{
			return;
		}
		if(IsDragging)
		{
			return;
		}
		if(IsBoxing)
		{
			return;
		}
		if(pointerEventData != null)
        {
			return;
        }
		if(IsPlayFuse)
		{
			return;
		}
		if(!Singleton<PlayerDataSystem>.Instance.CanDragDoge)
		{
			return;
		}
		pointerEventData = eventData;
		// For example, a pointer at world (3, 2) and an armature at (2.5, 1) give Spacing (0.5, 1,
		// 0); SetDogeAnimatePos subtracts it.
		Spacing  = Camera.main.ScreenToWorldPoint(eventData.position) - TransformDogeAnimate.position;
		Spacing.z 	 = 0f;


        // The stay sprite marks the home slot while the armature is raised to sorting order 100
        // over other dogs; OnPointerUp sets it back to 0.
        SpriteRendererStay.color = new Color(1f,1f,1f, 0.5f);
		SetArmature(100);
		IsDragging = true;
	}
	public void OnDrag(PointerEventData eventData)
	{
		if(IsTransformDogeAnimateTweening)
		{
			return;
		}

		// Only the pointer that began the drag moves the dog.
		if(pointerEventData == null || this.pointerEventData.pointerId != eventData.pointerId)
        {
			return;
        }

		if(SingletonMono<UISystem>.Instance.HavePopupOrTipsShow())
		{
			AnimationMoveBack();
			SingletonMono<PlaceSystem>.Instance.CancelSameIDPlace();
			SingletonMono<UISystem>.Instance.HideRemoveDoge();
			return;
		}
		if(IsBoxing)
		{
			return;
		}
		if(IsOnRace)
		{
			return;
		}
		if(IsPlayFuse)
		{
			return;
		}
		if(!Singleton<PlayerDataSystem>.Instance.CanDragDoge)
		{
			return;
		}

		SetDogeAnimatePos(eventData.position);
		RefreshSameIDPlace();

		SingletonMono<UISystem>.Instance.IsMouseOnRemoveDoge();
	}
	public void OnEndDrag(PointerEventData eventData)
	{
		if(this.pointerEventData == null || this.pointerEventData.pointerId != eventData.pointerId)
        {
			return;
        }

		// Drag state is cleared before the outcome checks, so the static flag is reset even when
		// removal destroys this object.
		pointerEventData = null;
		IsDragging = false;
		// Selling wins and skips the rest; otherwise the race check runs and CheckPlace runs after
		// it.
		if(CheckRemove())
        {
            return;
        }

		CheckMoveToRace();
		CheckPlace();
	}
	/// <summary>
	/// Slot shown orange as the drop target during a drag; at most one at a time, and it is reset
	/// on each pointer up.
	/// </summary>
	private DogePlace orangePlace = null;
	public void OnPointerUp(PointerEventData eventData)
	{
		orangePlace = null;
		downCount--;
		SingletonMono<GameSystem>.Instance.ResetIdleCD();
		if(IsTransformDogeAnimateTweening)
		{
			return;
		}
		if(SingletonMono<UISystem>.Instance.HavePopupOrTipsShow())
		{
			AnimationMoveBack();
			SingletonMono<PlaceSystem>.Instance.CancelSameIDPlace();
			SingletonMono<UISystem>.Instance.HideRemoveDoge();
			return;
		}

		// A tap opens a box only when the release point is still over this dog's collider.
		if(IsBoxing)
		{
			if(!OverlapPoint(eventData.position))
			{
				return;
			}

			Unboxing();
			return;
		}
		if(IsOnRace)
		{
			if(!OverlapPoint(eventData.position))// 點到
			{
				return;
			}
			// On race, a tap recalls the dog when recalling is allowed; otherwise it falls through
			// to normal release handling.
			if(Singleton<PlayerDataSystem>.Instance.CanRecall)
			{
				MoveOutRace();
				return;
			}
		}
		if(IsPlayFuse)
		{
			return;
		}

		SetArmature(0);

		// Only when the last pressed pointer lifts are the footprint flash and highlights cleared;
		// the remove button is hidden here only for a plain tap.
		if(downCount <= 0)
		{
			if(!eventData.dragging)
			{
				SingletonMono<UISystem>.Instance.HideRemoveDoge();
			}
            SingletonMono<FootPrintGroup>.Instance.StopFlash();
			SingletonMono<PlaceSystem>.Instance.CancelSameIDPlace();
		}
	}
	//---------OTHER
	private bool OverlapPoint(Vector2 point)
	{
		// Converts the screen point to world space before testing it against the collider.
		return BoxCollider2DThis.OverlapPoint(Camera.main.ScreenToWorldPoint(point));
	}
    private void SetDogeAnimatePos(Vector2 pos2)
	{
		if(TransformDogeAnimate == null)
		{
			return;
		}
		Vector3	tempVector3		= Camera.main.ScreenToWorldPoint(pos2);
				// Z is zeroed to match Spacing, whose z was cleared at drag start.
				tempVector3.z	= 0f;
		TransformDogeAnimate.position = tempVector3 - Spacing;
	}
	private void SetArmature(int order)
    {
		if(UnityArmatureComponentDoge != null)
        {
			UnityArmatureComponentDoge.sortingOrder = order;
        }
    }
	//---------Change_Place
	private void RefreshSameIDPlace()
    {
		// Runs on each drag frame over every other slot that holds an idle dog with the same ID.
		// The first slot the armature enters turns orange and is remembered, and the rest show the
		// same-ID highlight. Leaving the orange slot releases it so another slot can take over.
		var placeList 	= SingletonMono<PlaceSystem>.Instance.TransformsDogePlaces;
		var index 		= placeList.IndexOf(TransformThis.parent);
		for (int i = 0; i < placeList.Count; i++)
		{
			var dp = placeList[i].GetComponent<DogePlace>();
			if(dp.transform == TransformThis.parent)
			{
				continue;
			}
			// Null for an empty slot, which is skipped.
			var target = dp.GetComponentInChildren<Doge>();
			if(target == null)
            {
				continue;
            }

			if(target.CanFuse && this.ID == target.ID)
			{
				if(IsEnter(dp.transform.position))
				{
					if(this.orangePlace == null)
					{
						dp.ShowOrangePlace();
						this.orangePlace = dp;
					}
				}
				else
				{
					dp.ShowSameDogeIDPlace();
					if(dp == this.orangePlace)
					{
						this.orangePlace = null;
					}
				}
			}
		}
    }
	/// <summary>
	/// Over the remove button, clears the highlights and sells the dog, returning true so the
	/// caller skips the race and slot checks; otherwise hides the button.
	/// </summary>
	private bool CheckRemove()
    {
		if(!SingletonMono<UISystem>.Instance.IsMouseOnRemoveDoge())
        {
			SingletonMono<UISystem>.Instance.HideRemoveDoge();
			return false;
        }

		SingletonMono<PlaceSystem>.Instance.CancelSameIDPlace();
		RemoveDoge();
		return  true;
    }
	private void CheckMoveToRace()
    {
		if(IsOnRace)
		{
			return;
		}
		if(SingletonMono<FootPrintGroup>.Instance.IsFull)
		{
			return;
		}
		if(!Singleton<PlayerDataSystem>.Instance.CanMoveToRace)
		{
			return;
		}
		if(TransformDogeAnimate == null)
        {
			return;
        }

		// The test point is 0.75 above the armature, the same lift IsEnter uses.
		if(SingletonMono<FootPrintGroup>.Instance.Collider2DThis
			.OverlapPoint(TransformDogeAnimate.position + Vector3.up * 0.75f))
        {
			// The runner is a separate object; this dog keeps its slot with the armature hidden.
			DogeRunMy = Instantiate(PrefabDogeRun, TransformDogeAnimate.position, Quaternion.identity).GetComponent<DogeRun>();
			DogeRunMy.SetDataByDoge(ID);
			SingletonMono<FootPrintGroup>.Instance.MoveInOneDoge();
			TransformDogeAnimate.gameObject.SetActive(false);
            SingletonMono<PlaceSystem>.Instance.ShowShowBackTipsPlace(this.TransformThis.parent, true);
			IsOnRace = true;

			DogeRunMy.TutorialShow = ShowTutorial;

			GameSystem.Tutorial.FinishStep(eToturialStep.s10_DragDogToRace);
			GameSystem.Tutorial.FinishStep(eToturialStep.s4_DragDogToRace);


			// Re-evaluated so the hooks reflect the tutorial steps just finished.
			TutorialSet();
        }
	}
	/// <summary>
	/// Finds the first other slot the armature has entered. A slot with more than one child goes to
	/// FuseDoge; otherwise ChangeProcess handles it. The move-back tween always follows, bringing
	/// the armature home under whichever slot now parents it.
	/// </summary>
	private void CheckPlace()
    {
		var placeList 	= SingletonMono<PlaceSystem>.Instance.TransformsDogePlaces;
		var index 		= placeList.IndexOf(TransformThis.parent);
		for (int i = 0; i < placeList.Count; i++)
		{
			var placeExchange = placeList[i];
			if(placeExchange == TransformThis.parent)
			{
				continue;
			}
			if(IsEnter(placeExchange.position))
			{
				if(placeExchange.childCount > 1)
				{
					FuseDoge(i, index);
				}
				else
				{
					this.ChangeProcess.Invoke(i);
				}
				break;
			}
		}
		AnimationMoveBack();
    }
	/// <summary>
	/// Clears the old slot's level and the stay sprite before re-parenting.
	/// </summary>
	private void SwitchDogePlace(int idx)
    {
		Clear();
		ChangePlace(idx);
    }
	/// <summary>
	/// Square hit test. The dog point is the armature raised 0.75 and the slot point is raised by
	/// the board scale. The half-width is RectRange times that scale, so RectRange 1 at scale 0.8
	/// accepts dog points within 0.8 on both axes.
	/// </summary>
	private bool IsEnter(Vector2 placePos)
	{
		var doge_root_x		= this.TransformDogeAnimate.position.x;
		var doge_root_y		= this.TransformDogeAnimate.position.y + 0.75f;

		var lastScale 		= SingletonMono<PlaceSystem>.Instance.RectRange * this.TransformThis.parent.parent.localScale.x;

		var place_root_x	= placePos.x;
		var place_root_y	= placePos.y + 1.00f * this.TransformThis.parent.parent.localScale.x;

		return		doge_root_x <= place_root_x + lastScale && doge_root_x >= place_root_x - lastScale
				&& 	doge_root_y <= place_root_y + lastScale && doge_root_y >= place_root_y - lastScale;
	}
	//---------Animation_Place
	private void AnimationMoveBack()
	{
		// Skipped while the armature is hidden on the race; after the 0.1 s return the stay sprite
		// is hidden again.
		if(this.TransformDogeAnimate != null && this.TransformDogeAnimate.gameObject.activeSelf)
		{
			this.TransformDogeAnimate.DOLocalMove(DogeAnimateLocalPos, 0.1f).OnComplete
			(
				()=>
				{
					SpriteRendererStay.color = Color.clear;
				}
			);
		}
	}
	//--------Fuse
	private void FuseDoge(int index, int myIndex)
	{
		// Dogs with no next level never merge or swap.
		if(TableStation.Load<DogeTable>().IsNoNext(this.ID))
		{
			return;
		}
		// Child 0 is taken as the slot's dog; ChangePlace puts a moved dog first with
		// SetAsFirstSibling.
		var target = SingletonMono<PlaceSystem>.Instance.TransformsDogePlaces[index].GetChild(0).GetComponent<Doge>();
		if(target.IsPlayFuse)
        {
			return;
        }
		if(target.IsOnRace)
		{
			return;
		}
		// A boxed or different-ID target swaps slots with this dog instead of merging.
		if(target.IsBoxing)
        {
			ChangePlace(index);
			target.ChangePlaceForOther(myIndex);
			return;
        }
		if(target.ID != this.ID)
        {
            ChangePlace(index);
			target.ChangePlaceForOther(myIndex);
			return;
        }
		// Merge: this dog moves into the target slot, the target is destroyed and this dog takes
		// the next ID.
		Clear();
		ChangePlace(index);
		Destroy(target.gameObject);

		var tableDoge = TableStation.Load<DogeTable>();
		if(Singleton<PlayerDataSystem>.Instance.CheckNextIsMoreThanMaxID(tableDoge.Next(ID)))
        {
            UIStation.Canvas<TipsNewDoge>().Show(this.ID);
		}

		var oldID = this.ID;

		var dogePlaceState = new DogePlaceState();
		dogePlaceState.ID = TableStation.Load<DogeTable>().Next(this.ID); // 到下一個


		// ID changes now so the merge sound uses the new dog, while oldID is kept for the
		// experience reward.
		this.ID = dogePlaceState.ID;
		StartCoroutine( PlayFuse(dogePlaceState, oldID) );
		GameSystem.Tutorial.FinishStep(eToturialStep.s9_Fuse);
		GameSystem.Tutorial.FinishStep(eToturialStep.s3_Fuse);
	}
	/// <summary>
	/// Runs three 0.15 s phases: two copies slide out to ±2, shake, then slide back. It then grants
	/// experience for the old level, spawns particles and rebuilds through SetData. IsPlayFuse
	/// blocks input and further merges throughout.
	/// </summary>
	private IEnumerator PlayFuse(DogePlaceState dogePlaceState, string oldID)
	{
		IsPlayFuse = true;
		UsefullMethod.PlayDogeSound(this.ID);
		TransformDogeAnimate.gameObject.SetActive(false);
		SpriteRendererStay.color 		= new Color(1f,1f,1f, 0.5f);
		SpriteRendererFuseLeft.color 	= Color.white;
		SpriteRendererFuseRight.color 	= Color.white;
		TransformFuseLeft.DOLocalMoveX(-2f, FuseTweenTime);
		TransformFuseRight.DOLocalMoveX(+2f, FuseTweenTime);

		yield return WaitForSecondsTween;

		TransformFuseLeft.DOShakePosition(FuseTweenTime, Vector3.one * 0.25f, 100);
		TransformFuseRight.DOShakePosition(FuseTweenTime, Vector3.one * 0.25f, 100);

		yield return WaitForSecondsTween;

		TransformFuseLeft.DOLocalMoveX(0f, FuseTweenTime);
		TransformFuseRight.DOLocalMoveX(0f, FuseTweenTime);

		yield return WaitForSecondsTween;

		SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.Fuse);
		SingletonMono<ValueSystem>.Instance.AddExp(TableStation.Load<DogeTable>().Exp(oldID), TransformThis.position);
		Instantiate(PrefabParicleFuse, TransformThis.position, Quaternion.identity);
		Instantiate(PrefabParicleShowSmokeFuse, TransformThis.position, Quaternion.identity);
		RecoverSpriteState();
		SetData(dogePlaceState);
		IsPlayFuse = false;
	}
	private void CheckNewDogeAdd()
	{
		if(Singleton<PlayerDataSystem>.Instance.IsHaveDoge(this.ID))
        {
			return;
        }
		Singleton<PlayerDataSystem>.Instance.AddDogeHave(this.ID);
	}

	private void RecoverSpriteState()
	{
		TransformDogeAnimate.gameObject.SetActive(true);
		TransformDogeAnimate.localPosition 	= DogeAnimateLocalPos;
		SpriteRendererStay.color 			= Color.clear;
		SpriteRendererFuseLeft.color 		= Color.clear;
		SpriteRendererFuseRight.color 		= Color.clear;
	}
	private void Clear()
    {
		// The slot being left gets level -1, the value also used while the dog is boxed.
		SingletonMono<PlaceSystem>.Instance.SetLevel(TransformThis.parent, -1);
		SpriteRendererStay.color = Color.clear;
    }

	
	//---------Change_Place
	public void ChangePlace(int index)
    {
		// Re-parents under slot index at a 1.35 offset, re-applies depth sort and unit scale, and
		// keeps the dog first among the slot's children. The armature's world position is restored
		// so the dog stays where it was dropped until the move-back tween.
		var target = SingletonMono<PlaceSystem>.Instance.TransformsDogePlaces[index];



		var saveArmaturePosition = TransformDogeAnimate.position;
		TransformThis.SetParent(target);
		TransformThis.localPosition = Vector3.up * 1.35f;
		var sortPos = TransformThis.position;
		sortPos.z   = -sortPos.y;
		TransformThis.position = sortPos;
		TransformThis.localScale = Vector3.one;
		TransformThis.SetAsFirstSibling();

		TransformDogeAnimate.position = saveArmaturePosition;

		// Boxed dogs give their slot level -1; others show the table level for ID.
		if(IsBoxing)
        {
			SingletonMono<PlaceSystem>.Instance.SetLevel(TransformThis.parent, -1);
        }
        else
        {
			SingletonMono<PlaceSystem>.Instance.SetLevel(target, TableStation.Load<DogeTable>().Level(ID));
        }
    }
	/// <summary>
	/// Used on the displaced dog in a swap: the box keeps its world position across the re-parent,
	/// then armature and box slide home over 0.25 s.
	/// </summary>
	public void ChangePlaceForOther(int index)
    {
		var sortPos = TransformThis.position;
		sortPos.z   = -sortPos.y;
		TransformThis.position = sortPos;
		TransformThis.localScale = Vector3.one;
		var temp = TransformBox == null ? this.transform.position : TransformBox.position;
		ChangePlace(index);
		if(TransformBox != null)
        {
			TransformBox.position = temp;
        }
		TransformDogeAnimate.DOLocalMove(DogeAnimateLocalPos, 0.25f);
		if(TransformBox != null)
		{
			TransformBox.DOLocalMove(BoxAnimateLocalPos, 0.25f);
		}

    }
	/// <summary>
	/// Sells the dog: detaches it, shrinks the armature into the remove button over 0.25 s, then
	/// refunds the base cost and destroys this object.
	/// </summary>
	private void RemoveDoge()
	{
		SingletonMono<PlaceSystem>.Instance.SetLevel(TransformThis.parent, -1);
		TransformThis.SetParent(null);
		TransformDogeAnimate.DOMove(SingletonMono<UISystem>.Instance.RemoveDogePos(), 0.25f);
		TransformDogeAnimate.DOScale(Vector3.zero, 0.25f).OnComplete
		(
			()=>
			{
				SingletonMono<UISystem>.Instance.HideRemoveDoge();
				SingletonMono<ValueSystem>.Instance.Money += (TableStation.Load<DogeTable>().BaseCost(ID));
				Instantiate(PrefabParicleRemove, TransformDogeAnimate.position, Quaternion.identity);
				Destroy(this.gameObject);
			}
		);
	}

	/// <summary>
	/// Recall: the armature reappears at the runner, the runner is hidden and the armature tweens
	/// home; after 0.25 s the race flag clears and the tutorial hook runs.
	/// </summary>
	private void MoveOutRace()
	{
		if(this.IsTransformDogeAnimateTweening)
		{
			return;
		}

		SingletonMono<FootPrintGroup>.Instance.MoveOutOneDoge();
		TransformDogeAnimate.gameObject.SetActive(true);
		TransformDogeAnimate.position = DogeRunMy.TransformDogeRun.position;
		DogeRunMy.gameObject.SetActive(false);
		SingletonMono<PlaceSystem>.Instance.ShowShowBackTipsPlace(this.TransformThis.parent, false);
		TransformDogeAnimate.DOLocalMove(DogeAnimateLocalPos, 0.25f).OnComplete
		(
            ()=>
            {
                SpriteRendererStay.color = Color.clear;
				IsOnRace = false;
				DogeRunMy.MoveOut();
				DogeRunMy = null;

				this.RecallProcessTutorial();
            }
		);
	}
	/// <summary>
	/// Tutorial recall end: disables the collider and completes the recall step.
	/// </summary>
	private void TutorialMoveOut()
    {
        this.GetComponent<BoxCollider2D>().enabled = false;
        GameSystem.Tutorial.FinishStep(eToturialStep.s6_RecallDog);
    }
	private void Unboxing()
	{
		// Cleared first so CheckBoxing takes its unboxed branch.
		IsBoxing = false;
		Instantiate(PrefabParticleOpenBox, TransformThis.position, Quaternion.identity);
		SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.OpenBox);
		CheckBoxing(eBoxType.Blue);
		GameSystem.Tutorial.FinishStep(eToturialStep.s8_BoxClick);
		GameSystem.Tutorial.ShowTutorial(eToturialStep.s9_Fuse, FINGER_NORMAL_POS, true);
	}

	/// <summary>
	/// Boxed: creates the box once, scales the armature to zero, plays smoke and sets level -1.
	/// Unboxed: hides any box, restores the 0.65 scale and shows the table level.
	/// </summary>
	private void CheckBoxing(eBoxType boxType)
    {
		if(IsBoxing)
        {
			if(TransformBox == null)
            {
				var prefabObjectBox = ResourceStation.Load(eSourceDirectory.Box, boxType.ToString(), this.transform);
				TransformBox = prefabObjectBox.transform;
				TransformBox.localPosition = BoxAnimateLocalPos;
            }
			if(TransformDogeAnimate != null)
			{
				TransformDogeAnimate.localScale = Vector3.zero;
			}
			Instantiate(PrefabParicleShowSmokeBox, TransformThis.position, Quaternion.identity);
			SingletonMono<PlaceSystem>.Instance.SetLevel(this.TransformThis.parent, -1);
        }
        else
        {
			if(TransformBox != null)
            {
				TransformBox.gameObject.SetActive(false);
            }
			if(TransformDogeAnimate != null)
			{
				TransformDogeAnimate.localScale = DogeAnimateLocalScale;
			}
			SingletonMono<PlaceSystem>.Instance.SetLevel(this.TransformThis.parent, TableStation.Load<DogeTable>().Level(ID));
        }
    }
}
