// Stand-in for DragonBones.UnityArmatureComponent (DragonBones for Unity): an armature that holds its animation state and draws nothing.
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        public int sortingOrder;

        private Animation anim;

        // Made per component, so a copy made by Instantiate gets its own state.
        public Animation animation
        {
            get
            {
                if (anim == null || !ReferenceEquals(anim.owner, this)) anim = new Animation(this);
                return anim;
            }
        }
    }
}
