/*
 * Keeps separately scaled frame deltas for gameplay and GUI, and a gameTime clock that advances by
 * the gameplay delta each frame.
 */
using UnityEngine;
using System;

namespace TimeManagerEngine
{

    public class AppTimer : wqGlobalSingletonBehaviour<AppTimer>
    {

        #region private

        float                                           _guiTimeScale;
        float                                           _gameTimeScale;

        #endregion

        #region public

        public event Action<float> event_GameTimeScaleChanged;

        public float gameTime;

        /// <summary>
        /// Example: with gameTimeScale 0.5 and a 0.02 s frame this is 0.01; with a scale of 0,
        /// gameTime stops while guiDTime keeps running.
        /// </summary>
        public float gameDTime
        {
            get
            {
                return Time.deltaTime * _gameTimeScale;
            }
        }

        public float guiDTime
        {
            get
            {
                return Time.deltaTime * _guiTimeScale;
            }
        }

        public float guiTimeScale
        {
            get { return _guiTimeScale; }
            set
            {
                _guiTimeScale = value;
            }
        }

        /// <summary>
        /// Raises event_GameTimeScaleChanged only for a value that is not approximately equal to
        /// the current one, so setting the same scale repeatedly notifies listeners once.
        /// </summary>
        public float gameTimeScale
        {
            get
            {
                return _gameTimeScale;
            }
            set
            {
                if (!Mathf.Approximately(_gameTimeScale, value))
                {
                    _gameTimeScale = value;
                    if (event_GameTimeScaleChanged != null)
                        event_GameTimeScaleChanged(value);
                }
            }
        }

        #endregion

        #region overrides

        /// <summary>
        /// Both scales start at 1 and gameTime starts from Time.time, so it tracks Unity's clock
        /// until the scale changes.
        /// </summary>
        public override void DoAwake()
        {
            base.DoAwake();

            _gameTimeScale = 1.0f;
            _guiTimeScale = 1.0f;

            gameTime = Time.time;
        }

        #endregion

        void Update()
        {
            gameTime += gameDTime;
        }
    }
}
