/*
 * Base class for game states, with hooks to override for start, update, draw, stop and transition,
 * plus flags for suspension and for updating while paused. A transition counts down from
 * TransitionSeconds. BeginTransition loads the countdown, then each UpdateTransitionInternal call
 * subtracts the elapsed time. It returns false once the countdown goes negative, and otherwise
 * passes the remaining fraction to UpdateTransition and returns that answer.
 */
using System;

namespace PixelEngine
{
    public class PixGameState
    {
        private string name;
        private bool suspended = false;
        private float transitionSeconds = 0f;
        private float transitionSecondsSoFar = 0;

        private Action resumeAction = null;
        public bool UpdateWhenPaused { get; set; }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        public bool Suspended
        {
            get
            {
                return suspended;
            }
            set
            {
                suspended = value;
            }
        }
        public float TransitionSeconds
        {
            get
            {
                return transitionSeconds;
            }
            set
            {
                transitionSeconds = value;
            }
        }
        public Action ResumeAction
        {
            get { return resumeAction; }
            set { resumeAction = value; }
        }

        public PixGameState()
        {
            UpdateWhenPaused = false;
        }

        public virtual void Start()
        {
        }

        public virtual void Update(float secondsElapsed)
        {
        }

        internal bool UpdateTransitionInternal(float secondsElapsed)
        {
            // The fraction runs from 1 down toward 0. With TransitionSeconds 0.5, a 0.1 s step
            // after BeginTransition leaves 0.4 and passes 0.8.
            transitionSecondsSoFar -= secondsElapsed;
            // Without an earlier BeginTransition the countdown starts at zero, so the first call
            // with any positive elapsed time returns false at once.
            if (transitionSecondsSoFar < 0)
            {
                return false;
            }
            return UpdateTransition(transitionSecondsSoFar / transitionSeconds);
        }

        /// <summary>
        /// Return true if transition is playing, false if transition is
        /// complete.
        /// </summary>
        /// <param name="transitionPercent"></param>
        /// <returns></returns>
        public virtual bool UpdateTransition(float transitionPercent)
        {
            return true;
        }

        public virtual void BeginTransition()
        {
            transitionSecondsSoFar = transitionSeconds;
        }

        public virtual void Stop()
        {
        }

        public virtual void Draw()
        {
        }
    }
}
