using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Shows one trophy; IsAnimate stays true until its animation has run for animationTime
    /// seconds of GUI time.
    /// </summary>
    public class GameAchievementPanel : MonoBehaviour
    {
        #region inspector fields

        public float animationTime = 3.0f;

        #endregion

        #region public

        [HideInInspector]
        public AchievementType shownAchievement;

        public bool IsAnimate
        {
            get { return animationTimeLeft > 0; }
        }

        #endregion

        float animationTimeLeft;

        public void Show(AchievementType type)
        {
            shownAchievement = type;
            animationTimeLeft = animationTime;
        }

        void Update()
        {
            animationTimeLeft -= AppTimer.I.guiDTime;
        }
    }
}
