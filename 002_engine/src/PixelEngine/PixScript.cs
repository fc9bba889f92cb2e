/*
 * Runs a timed script as an ordered array of SequenceStep objects, which a ScriptedSequence walks
 * through one at a time. Start resets to the first step and fires its StartAction. After that the
 * owner calls Update every frame with the elapsed seconds; Update runs the step's UpdateAction,
 * advances the step timer, and judges completion by the FinishCheck callback, the
 * StepLengthSeconds duration, or both. A finished step moves to the next one and starts it in the
 * same call. Once past the last step, Update does nothing.
 */
using System;

namespace PixelEngine
{
    /// <summary>
    /// Every member is optional. A step with neither a FinishCheck nor a positive length ends on
    /// the first Update with positive elapsed time.
    /// </summary>
    public class SequenceStep
    {
        private Action startAction;
        public Action StartAction
        {
            get
            {
                return startAction;
            }
            set
            {
                startAction = value;
            }
        }

        private float stepLengthSeconds = 0;
        public float StepLengthSeconds
        {
            get
            {
                return stepLengthSeconds;
            }
            set
            {
                stepLengthSeconds = value;
            }
        }

        private FinishCheck finishCheck;
        public FinishCheck FinishCheck
        {
            get
            {
                return finishCheck;
            }
            set
            {
                finishCheck = value;
            }
        }

        private UpdateAction updateAction;
        public UpdateAction UpdateAction
        {
            get
            {
                return updateAction;
            }
            set
            {
                updateAction = value;
            }
        }
    }

    public class ScriptedSequence
    {
        private SequenceStep[] steps;
        public SequenceStep[] Steps
        {
            get
            {
                return steps;
            }
            set
            {
                steps = value;
            }
        }

        /// <summary>
        /// Seconds spent in the current step, reset by StartStep. FinishCheck receives the
        /// sequence, so it can read this value to time itself.
        /// </summary>
        private float stepSeconds = 0;
        public float StepSeconds
        {
            get
            {
                return stepSeconds;
            }
        }

        private int currentStep = 0;

        /// <summary>
        /// Must run before the first Update; otherwise step 0 is updated without its StartAction
        /// ever having fired.
        /// </summary>
        public virtual void Start()
        {
            currentStep = 0;
            StartStep();
        }

        public void StartStep()
        {
            stepSeconds = 0;

            if (steps[currentStep].StartAction != null)
                steps[currentStep].StartAction();
        }

        public void Update(float secondsElapsed)
        {
            if (currentStep == steps.Length)
                return;

            if (steps[currentStep].UpdateAction != null)
                steps[currentStep].UpdateAction(secondsElapsed);

            stepSeconds += secondsElapsed;

            bool stepFinished = false;

            if (steps[currentStep].FinishCheck != null)
            {
                stepFinished = steps[currentStep].FinishCheck(this);
            }

            // The duration applies when there is no FinishCheck, or when a positive length is set
            // alongside one; a step with both then ends on whichever condition comes first. The
            // test is strict: with a length of 2 and updates of 0.5, StepSeconds reaches 2.0 on
            // the fourth update and the step ends on the fifth.
            if (!stepFinished && (steps[currentStep].FinishCheck == null || steps[currentStep].StepLengthSeconds > 0))
            {
                stepFinished = stepSeconds > steps[currentStep].StepLengthSeconds;
            }

            // Only one step advances per Update, even if the next step's conditions already hold.
            // Past the end, currentStep equals steps.Length, which is the guard at the top.
            if (stepFinished)
            {
                currentStep++;

                if (currentStep < steps.Length)
                    StartStep();
            }
        }
    }
}
