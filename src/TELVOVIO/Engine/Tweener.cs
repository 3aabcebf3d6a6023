using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Shows and hides its object with an NGUI tween: SCALE goes between zero and the scale the
    /// object was made with, POSITION between the position it was made with and that position
    /// plus hiddenOffset. A hidden object is also deactivated
    /// when deactivateWhenHidden is set. The callbacks run when a show or hide ends, right away
    /// for an instant one.
    /// </summary>
    public class Tweener : BaseMonoBehaviour
    {
        public enum TweenerType
        {
            SCALE,
            POSITION
        }

        public TweenerType type = TweenerType.SCALE;
        public float duration = 0.3f;
        public Vector3 hiddenOffset = new Vector3(0f, -1000f, 0f);
        public bool startHidden = true;
        public bool deactivateWhenHidden = true;

        public List<EventDelegate> callbackOnShown = new List<EventDelegate>();
        public List<EventDelegate> callbackOnHidden = new List<EventDelegate>();

        private bool m_initialized;
        private bool m_hidden;
        private Vector3 m_shownScale;
        private Vector3 m_shownPosition;

        public bool InHiddenState
        {
            get
            {
                Init();
                return m_hidden;
            }
        }

        /// <summary>
        /// The starting state is applied at Start, or at the first call if that comes first.
        /// </summary>
        private void Start()
        {
            Init();
        }

        private void Init()
        {
            if (m_initialized)
                return;
            m_initialized = true;

            m_shownScale = transform.localScale == Vector3.zero ? Vector3.one : transform.localScale;
            m_shownPosition = transform.localPosition;
            m_hidden = startHidden;
            if (m_hidden)
            {
                Apply(false);
                if (deactivateWhenHidden)
                    gameObject.SetActive(false);
            }
        }

        public void Show(bool instant)
        {
            Init();
            m_hidden = false;
            gameObject.SetActive(true);
            Play(true, instant);
        }

        public void Hide(bool instant)
        {
            Init();
            m_hidden = true;
            Play(false, instant);
        }

        /// <summary>
        /// Shows a hidden object, hides a shown one; returns true when it is now shown.
        /// </summary>
        public bool Toggle(bool instant)
        {
            if (InHiddenState)
                Show(instant);
            else
                Hide(instant);
            return !m_hidden;
        }

        /// <summary>
        /// Stops any running tween and snaps to the current state.
        /// </summary>
        public void ResetTweens()
        {
            Init();
            Apply(!m_hidden);
        }

        private void Play(bool show, bool instant)
        {
            // An inactive object would never run its tween, so it changes at once.
            if (instant || duration <= 0f || !gameObject.activeInHierarchy)
            {
                Apply(show);
                Ended(show);
                return;
            }
            Begin(show, duration).SetOnFinished(() => Ended(show));
        }

        private void Ended(bool show)
        {
            if (show)
            {
                EventDelegate.Execute(callbackOnShown);
            }
            else
            {
                if (deactivateWhenHidden)
                    gameObject.SetActive(false);
                EventDelegate.Execute(callbackOnHidden);
            }
        }

        /// <summary>
        /// Sets the end state at once, stopping a running tween (its end callbacks never run).
        /// </summary>
        private void Apply(bool shown)
        {
            Begin(shown, 0f);
        }

        private UITweener Begin(bool shown, float time)
        {
            switch (type)
            {
                case TweenerType.SCALE:
                    return TweenScale.Begin(gameObject, time, shown ? m_shownScale : Vector3.zero);
                default:
                    return TweenPosition.Begin(gameObject, time, shown ? m_shownPosition : m_shownPosition + hiddenOffset);
            }
        }
    }
}
