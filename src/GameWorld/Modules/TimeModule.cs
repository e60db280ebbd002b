/*
 * Drives the world's own clock by stepping 2D physics manually on each Unity fixed update, scaled
 * by TimeSpeed, while counting simulated seconds. Pausing works through a set of string keys, so
 * several callers can hold a pause, and time resumes only when every key is released. Pause and
 * speed changes are announced as world events. Init pauses under the key "TimeModule", and
 * RunModule releases it and starts the ticker, so no time passes before RunModule.
 */
using System;
using System.Collections.Generic;
using GalriTec.Common.Core.EventSystem;
using UniRx;
using UnityEngine;

namespace GalriTec.GameWorld.Modules
{
    public struct TimePauseEvent : IWorldEvent
    {
        public readonly bool Paused;

        public TimePauseEvent(bool paused)
        {
            Paused = paused;
        }
    }

    public struct TimeSpeedChangeEvent : IWorldEvent
    {
        public readonly float TimeSpeed;
        public TimeSpeedChangeEvent(float timeSpeed)
        {
            TimeSpeed = timeSpeed;
        }
    }

    /// <summary>
    /// 时间管理器
    /// <para>管理世界中的时间, 实现暂停, 变速等效果</para>
    /// </summary>
    [Serializable]
    public class TimeModule : WorldModule
    {
        /// <summary>
        /// Assigned in OnInitAsync and cleared in UnInit; other modules read the clock through it.
        /// </summary>
        public static TimeModule Instance;
        private float _totalSeconds;
        /// <summary>
        /// Scaled time owed to physics but not yet simulated.
        /// </summary>
        private float _tempSeconds;

        [SerializeField, Range(0f, 1f)]
        private float _timeSpeed = 1f;

        /// <summary>
        /// 世界中经过的模拟时间
        /// </summary>
        public float Time => _totalSeconds;

        /// <summary>
        /// 物理模拟器 Fixed Update 回调
        /// </summary>
        public event Action<float> OnTimeFixedUpdate;

        private IDisposable _fixedTimeTicker;

        /// <summary>
        /// Distinct keys currently holding the world paused; adding a key twice counts once.
        /// </summary>
        private HashSet<string> _pauseKeys = new HashSet<string>();

        /// <summary>
        /// 变速
        /// </summary>
        public float TimeSpeed
        {
            get
            {
                return _timeSpeed;
            }
            set
            {
                // Values are clamped to 0..1, and changes smaller than Epsilon are ignored so the
                // event fires only on a real change. A speed of 0 advances no time but leaves
                // Paused false.
                value = Mathf.Clamp01(value);
                if (Mathf.Abs(value - _timeSpeed) < Mathf.Epsilon)
                {
                    return;
                }

                _timeSpeed = value;
                World.EventDispatcher.PostEvent(new TimeSpeedChangeEvent(TimeSpeed));
            }
        }

        // 时间触发器，用于物理模拟器模拟
        private void TimeFixedUpdate()
        {
            if (Paused)
            {
                return;
            }

            float fixedDeltaTime = UnityEngine.Time.fixedDeltaTime;
            // With fixedDeltaTime 0.02 and TimeSpeed 0.2, this adds 0.004, the loop is skipped,
            // and the remainder step simulates 0.004. At speed 1, 0.02 is not greater than 0.02,
            // so it too runs as a single remainder step.
            _tempSeconds += fixedDeltaTime * TimeSpeed;
            while (_tempSeconds > fixedDeltaTime)
            {
                _tempSeconds -= fixedDeltaTime;
                _totalSeconds += fixedDeltaTime;
                Physics2D.Simulate(fixedDeltaTime);
                OnTimeFixedUpdate?.Invoke(fixedDeltaTime);
            }

            // After the loop _tempSeconds is at most fixedDeltaTime, so this branch runs on every
            // unpaused tick and flushes the remainder to zero.
            if (_tempSeconds <= fixedDeltaTime)
            {
                _totalSeconds += _tempSeconds;
                Physics2D.Simulate(_tempSeconds);
                OnTimeFixedUpdate?.Invoke(_tempSeconds);
                _tempSeconds = 0;
            }
        }

        /// <summary>
        /// 暂停
        /// </summary>
        public bool Paused
        {
            get;
            private set;
        } = false;

        /// <summary>
        /// 暂停
        /// </summary>
        public void Pause(string key)
        {
            try
            {
                // HashSet.Add returns false rather than throwing on a duplicate, so a repeated key
                // leaves the set unchanged.
                _pauseKeys.Add(key);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            // The event is posted only on the switch into pause, not for each extra key.
            if (!Paused)
            {
                Paused = true;
                World.EventDispatcher.PostEvent(new TimePauseEvent(true));
            }
        }

        /// <summary>
        /// 恢复
        /// </summary>
        public void UnPause(string key)
        {
            _pauseKeys.Remove(key);
            // Removing a key that is absent does nothing; the resume event fires only when the
            // last key is gone.
            if (Paused && _pauseKeys.Count == 0)
            {
                Paused = false;
                World.EventDispatcher.PostEvent(new TimePauseEvent(false));
            }
        }

        protected override System.Threading.Tasks.Task OnInitAsync()
        {
            Instance = this;
            Pause("TimeModule");
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public override void RunModule()
        {
            UnPause("TimeModule");
            // init fixed update ticker
            _fixedTimeTicker = Observable.EveryFixedUpdate().Subscribe((_) => TimeFixedUpdate()).AddTo(this);
        }

        public override void UnInit()
        {
            // Stops the manual physics stepping started in RunModule.
            _fixedTimeTicker.Dispose();
            Instance = null;
        }
    }
}
