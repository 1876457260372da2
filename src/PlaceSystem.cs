/*
 * Builds and arranges the board of doge places: place groups are stacked vertically under a root,
 * and each group lays out up to three places side by side. DefaultPlace rebuilds the whole layout
 * for the current level at once, while AddPlace adds the one place a new level earns and animates
 * the change with DOTween; both follow the same level schedule. DogePlaces and TransformsDogePlace
 * are parallel lists sharing one index per place in creation order, which also names each place
 * and is its save slot in CheckPlace. A place counts as occupied when its transform has more than
 * one child.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlaceSystem : SingletonMono<PlaceSystem>
{
    #region Inspector Variables

    [SerializeField]
    private Transform TransformPlaceGroupRoot;

    [SerializeField]
    private GameObject PrefabPlaceGroup;

    [SerializeField]
    private GameObject PrefabDogePlace;

    #endregion Inspector Variables

    #region Public Variables

    /// <summary>
    /// Half the side of the editor gizmo square drawn over each place, before scaling by the group
    /// scale.
    /// </summary>
    public float RectRange = 1.35f;

    public List<Transform> TransformsDogePlaces
    {
        get
        {
            return TransformsDogePlace;
        }
    }

    public List<Transform> EmptyDogePlaces
    {
        get
        {
            // Builds a new list on every read; a place with at most one child is treated as empty.
            return TransformsDogePlace.FindAll((place) =>
            {
                return place.childCount <= 1;
            });
        }
    }

    #endregion Public Variables

    #region Private Variables

    private const float PlaceStartLocalPosX = -2.75f;

    private const float HeightDistance_1_3 = 3f;

    private const float HeightDistance_4_5 = 2.5f;

    private const float HeightDistance_6_7 = 2f;

    private const float Spacing = 3.5f;

    private const float TweenTime = 0.25f;

    private List<Transform> TransformsDogePlace = new List<Transform>();

    private List<DogePlace> DogePlaces = new List<DogePlace>();

    private List<Transform> TransformsPlaceGroup = new List<Transform>();

    #endregion Private Variables

    #region MonoBehaviour

    private void Start()
    {
    }

    #endregion MonoBehaviour

    #region Clone Place

    public void DefaultPlace()
    {
        // Starts with two groups of two places each, the layout for level 1.
        for (int groupIdx = 0; groupIdx < 2; groupIdx++)
        {
            ClonePlaceGroup(groupIdx);

            //Create Doge Place
            for (int placeIdx = 0; placeIdx < 2; placeIdx++)
            {
                CloneDogePlace(TransformsPlaceGroup[groupIdx]);
            }

            //Fix Position
            FixChildLocalPos(TransformsPlaceGroup[groupIdx]);
        }

        // Level 1 adds nothing here; each level above adds one place up to level 12, so the loop
        // runs at most 11 times.
        int level = Singleton<PlayerDataSystem>.Instance.GetLevel() - 1;

        if(level > 11)
        {
            level = 11;
        }

        //Level
        for (int i = 0; i < level; i++)
        {
            // Steps 0 to 5 fill groups 2 to 4 with two places each, opening a new group on every
            // even step; for example step 2 creates group 3 and step 3 gives it its second place.
            if (i <= 5)
            {
                if (i % 2 == 0)
                {
                    ClonePlaceGroup(TransformsPlaceGroup.Count);
                }

                CloneDogePlace(TransformsPlaceGroup[TransformsPlaceGroup.Count - 1]);

                //Fix Position
                FixChildLocalPos(TransformsPlaceGroup[TransformsPlaceGroup.Count - 1]);
            }
            else if (i >= 6 && i <= 10)
            {
                // Steps 6 to 10 give groups 4, 3, 2, 1, 0 a third place in that order: step 6 maps
                // to index 4, step 10 to index 0.
                int index = 4 - (i - 6);

                CloneDogePlace(TransformsPlaceGroup[index]);

                //Fix Position
                FixChildLocalPos(TransformsPlaceGroup[index]);
            }
        }

        RootMoveScaleNoTween();
    }

    public void AddPlace()
    {
        // Uses the current level, matching DefaultPlace step level - 2; for example level 8 adds
        // the third place of group 4.
        int level = Singleton<PlayerDataSystem>.Instance.GetLevel();

        if (level <= 7)
        {
            if (level % 2 == 0)
            {
                ClonePlaceGroup(TransformsPlaceGroup.Count);
            }

            CloneDogePlace(TransformsPlaceGroup[TransformsPlaceGroup.Count - 1]);

            //Fix Position
            FixChildLocalPosTween(TransformsPlaceGroup[TransformsPlaceGroup.Count - 1]);
        }
        else if (level >= 8 && level <= 12)
        {
            int index = 4 - (level - 8);

            CloneDogePlace(TransformsPlaceGroup[index]);

            //Fix Position
            FixChildLocalPosTween(TransformsPlaceGroup[index]);
        }

        // Levels above 12 add no place, but the groups are still re-stacked and scaled.
        RootMoveScale();
    }

    #endregion Clone Place

    #region Fix Local Position

    private void FixChildLocalPos(Transform transformGroup)
    {
        int childCount = transformGroup.childCount;

        // Only 1 to 3 children are laid out; a group outside that range keeps its positions.
        if (childCount < 1 || childCount > 3)
            return;

        // Despite the name this is the x of the first child: places sit 3.5 apart around the
        // centre, so three children land at -3.5, 0, 3.5 and two at -1.75, 1.75.
        float startY = (childCount - 1) * -Spacing / 2;

        for (int i = 0; i < transformGroup.childCount; i++)
        {
            transformGroup.GetChild(i).localPosition = Vector3.right * (startY + (i * Spacing));
        }
    }

    private void FixChildLocalPosTween(Transform transformGroup)
    {
        int childCount = transformGroup.childCount;

        if (childCount < 1 || childCount > 3)
            return;

        float startY = (childCount - 1) * -Spacing / 2;

        Transform child = null;

        for (int i = 0; i < transformGroup.childCount; i++)
        {
            child = transformGroup.GetChild(i);

            // The last child is the place just instantiated, so it appears in its slot by scaling
            // up from zero while the older children slide along x.
            if (i == transformGroup.childCount - 1)
            {
                child.localPosition = Vector3.right * (startY + (i * Spacing));
                child.localScale = Vector3.zero;

                child.DOScale(Vector3.one, TweenTime);
            }
            else
            {
                child.DOLocalMoveX(startY + (i * Spacing), TweenTime);
            }
        }
    }

    #endregion Fix Local Position

    #region Set Position

    private float GroupStartY(float heightDistance)
    {
        // Centres the groups on the root: five groups 2 apart start at -4 and sit at -4, -2, 0, 2,
        // 4.
        return (TransformsPlaceGroup.Count - 1) * -heightDistance / 2f;
    }

    private Vector3 GroupLocalPos(float startY, int idx,float heightDistance)
    {
        return Vector3.up * (startY + (idx * heightDistance));
    }

    private float HeightDistance(int level)
    {
        if (level >= 1 && level <= 3)
        {
            return HeightDistance_1_3;
        }
        if (level >= 4 && level <= 5)
        {
            return HeightDistance_4_5;
        }
        // Levels 6 and above, and any level below 1, get the 2-unit gap.
        return HeightDistance_6_7;
    }

    #endregion Set Position

    #region Membership Place

    private Vector3 endScale
    {
        get
        {
            return Vector3.one * 0.7f;
        }
    }

    private void RootMoveScaleNoTween()
    {
        int level = Singleton<PlayerDataSystem>.Instance.GetLevel();

        //Local Position
        float heightDistance = HeightDistance(level);
        float startY = GroupStartY(heightDistance);

        for (int i = 0; i < TransformsPlaceGroup.Count; i++)
        {
            TransformsPlaceGroup[i].localPosition = GroupLocalPos(startY,i,heightDistance);
        }

        //Local Scale
        if (level >= 8)
        {
            // Each group shrinks to 0.7 from the level at which it gets its third place, group 4
            // at level 8 through group 0 at level 12; the checks are cumulative.
            TransformsPlaceGroup[4].localScale = endScale;
        }

        if (level >= 9)
        {
            TransformsPlaceGroup[3].localScale = endScale;
        }

        if (level >= 10)
        {
            TransformsPlaceGroup[2].localScale = endScale;
        }

        if (level >= 11)
        {
            TransformsPlaceGroup[1].localScale = endScale;
        }

        if (level >= 12)
        {
            TransformsPlaceGroup[0].localScale = endScale;
        }
    }

    private void RootMoveScale()
    {
        int level = Singleton<PlayerDataSystem>.Instance.GetLevel();

        //Local Position
        float heightDistance = HeightDistance(level);
        float startY = GroupStartY(heightDistance);

        for (int i = 0; i < TransformsPlaceGroup.Count; i++)
        {
            TransformsPlaceGroup[i].DOLocalMove(GroupLocalPos(startY,i,heightDistance),TweenTime);
        }

        //Local Scale
        switch (level)
        {
            // Unlike the cumulative checks in RootMoveScaleNoTween, only the group that gained its
            // third place at this exact level shrinks here.
            case 8:
                TransformsPlaceGroup[4].DOScale(endScale,TweenTime);
                break;
            case 9:
                TransformsPlaceGroup[3].DOScale(endScale, TweenTime);
                break;
            case 10:
                TransformsPlaceGroup[2].DOScale(endScale, TweenTime);
                break;
            case 11:
                TransformsPlaceGroup[1].DOScale(endScale, TweenTime);
                break;
            case 12:
                TransformsPlaceGroup[0].DOScale(endScale, TweenTime);
                break;
        }
    }

    #endregion Membership Place

    #region Clone Place Function

    private void ClonePlaceGroup(int index)
    {
        // Appended, so the new group is always last in TransformsPlaceGroup, which the callers
        // fill next.
        Transform cloneGO = Instantiate(PrefabPlaceGroup, TransformPlaceGroupRoot).transform;
        TransformsPlaceGroup.Add(cloneGO);
    }

    private void CloneDogePlace(Transform parent)
    {
        GameObject cloneDogePlace = Instantiate(PrefabDogePlace, parent);
        // The name carries the creation index, the same position the place gets in both DogePlaces
        // and TransformsDogePlace.
        cloneDogePlace.name = string.Format("DogePlace_{0}", DogePlaces.Count);

        DogePlaces.Add(cloneDogePlace.GetComponent<DogePlace>());
        TransformsDogePlace.Add(DogePlaces[DogePlaces.Count - 1].TransformThis);
    }
    #endregion Clone Place Function

    /// <summary>
    /// Check all DogePlaces Got Doge
    /// </summary>
    public bool IsFull()
    {
        // An empty board counts as full, since no place fails the check.
        for (int i = 0; i < DogePlaces.Count; i++)
        {
            if (TransformsDogePlace[i].childCount <= 1)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Check "Last" 1 Doge Left ?
    /// </summary>
    /// <returns></returns>
    public bool IsLast()
    {
        // Returns false as soon as two occupied places are found, so it is true when one place or
        // none is occupied.
        int remain = 0;
        for (int i = 0; i < DogePlaces.Count; i++)
        {
            if (TransformsDogePlace[i].childCount > 1)
            {
                remain++;
            }
            if (remain > 1)
            {
                return false;
            }
        }
        return true;
    }

    #region Place Function

    /// <summary>
    /// Show Same Doge ID Effect on Doge Places
    /// </summary>
    public void ShowSameIDPlace(Doge doge)
    {
        Doge otherDoge = null;

        for (int i = 0; i < DogePlaces.Count; i++)
        {
            otherDoge = DogePlaces[i].GetComponentInChildren<Doge>();

            if (otherDoge == null)
            {
                continue;
            }

            // Skips the doge itself; only other doges with the same ID that are neither racing nor
            // boxing get marked.
            if (doge.Equals(otherDoge))
            {
                continue;
            }

            if (doge.ID == otherDoge.ID && !otherDoge.IsOnRace && !otherDoge.IsBoxing)
            {
                DogePlaces[i].ShowSameDogeIDPlace();
            }
        }
    }

    /// <summary>
    /// Cancel Same Doge ID Effect on Doge Places
    /// </summary>
    public void CancelSameIDPlace()
    {
        for (int i = 0; i < DogePlaces.Count; i++)
        {
            DogePlaces[i].CancelSameDogeIDPlace();
        }
    }

    /// <summary>
    /// Show ShowBackTips Effect on Doge Places
    /// </summary>
    public void ShowShowBackTipsPlace(Transform transformParent, bool show)
    {
        // A transform not in the list gives index -1, and indexing DogePlaces with it throws.
        int index = TransformsDogePlace.IndexOf(transformParent);

        DogePlaces[index].ShowBackTips(show);
    }

    public void SetLevel(Transform transformParent,int level =-1)
    {
        int index = TransformsDogePlace.IndexOf(transformParent);
        DogePlaces[index].SetLevel(level);
    }

    /// <summary>
    /// Return Playing Doge
    /// </summary>
    public Doge GetOnRaceDoge()
    {
        // Scans in creation order and returns the first racing doge, or null when none is.
        for (int i = 0; i < TransformsDogePlace.Count; i++)
        {
            Doge doge = TransformsDogePlace[i].GetComponentInChildren<Doge>();

            if (doge == null)
            {
                continue;
            }

            if (doge.IsOnRace)
            {
                return doge;
            }
        }
        return null;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        for (int i = 0; i < TransformsDogePlace.Count; i++)
        {
            // Draws each place's square one unit above it with side 2 x RectRange, both scaled by
            // the group's x scale; at scale 0.7 the side is 1.89.
            Vector3 pos = TransformsDogePlace[i].position + Vector3.up * (1f * TransformsDogePlace[i].parent.localScale.x);
            Vector3 size = Vector3.one * (RectRange * 2 * TransformsDogePlace[i].parent.localScale.x);

            Gizmos.DrawWireCube(pos, size);
        }
    }

    #endregion Place Function

    /// <summary>
    /// Check Place Every Doge State
    /// To Save File
    /// </summary>
    public void CheckPlace()
    {
        Doge doge = null;

        for (int i = 0; i < TransformsDogePlace.Count; i++)
        {
            // Slot i is the place at creation index i; empty places get a fresh default state,
            // occupied ones the state their doge returns.
            if (TransformsDogePlace[i].childCount <= 1)
            {
                Singleton<PlayerDataSystem>.Instance.SetDogePlaceState(i, new DogePlaceState());
            }
            else
            {
                doge = TransformsDogePlace[i].GetComponentInChildren<Doge>();

                DogePlaceState state = doge.GetClonePlaceState();

                Singleton<PlayerDataSystem>.Instance.SetDogePlaceState(i, state);
            }
        }
    }

    public Doge GetMaxLvDoge()
    {
        int maxlv = 0;
        Doge retdoge = null;

        for (int i = 0; i < DogePlaces.Count; i++)
        {
            Doge doge = DogePlaces[i].GetComponentInChildren<Doge>();

            if (doge == null)
            {
                continue;
            }

            int tablv = TableStation.Load<DogeTable>().Level(doge.ID);

            // Keeps the first fusable doge with the highest table level, so ties go to the earlier
            // place, and stops once the chosen ID equals the player's max doge ID; null if no
            // fusable doge has level above 0.
            if (tablv > maxlv && doge.CanFuse)
            {
                maxlv = tablv;
                retdoge = doge;
                if(doge.ID == Singleton<PlayerDataSystem>.Instance.GetMaxDogeID())
                {
                    break;
                }
            }
        }

        return retdoge;
    }
}
