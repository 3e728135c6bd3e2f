/*
 * Supplies a tk2d sprite animation library for an object: waterlily objects get the one assigned
 * in the Inspector, and any other object gets null, which callers must handle.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class AnimationsLibsManager : wqGlobalSingletonBehaviour<AnimationsLibsManager>
    {

        #region inspector fields

        [SerializeField]
        private tk2dSpriteAnimation waterlilySpriteAnimation;

        #endregion

        #region interface

        public tk2dSpriteAnimation GetSpriteAnimationForObj(BaseObject obj)
        {
            if (obj.IsWaterlily)
            {
                return waterlilySpriteAnimation;
            }

            return null;
        }

        #endregion

    }
}
