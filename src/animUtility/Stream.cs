/*
 * Plays an ordered list of steps one after another: nested streams, calculators and delays. It
 * plays forward from a chosen step or backward from a chosen index, while AnimManager ticks it
 * through UpdateForward or UpdateBackward. Only the current step is advanced, and the stream does
 * that itself; starting a step also takes it off AnimManager's own lists so it is not ticked
 * twice. When the list runs out, the stream finishes and raises its finish events, and LoopData
 * may schedule a replay one frame later. Pause either leaves AnimManager at once or waits for the
 * current step to end, and Resume continues from that point.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace animUtility
{
    public class Stream : UpdateInterface
    {
        /// <summary>
        /// A LoopCount of 0 means no replay even though the style is Repeat. Each scheduled replay
        /// decrements the count once, so a count of 2 gives two replays.
        /// </summary>
        public LoopData LoopData = new LoopData(0, LoopStyle.Repeat);

        /// <summary>
        /// Set by StartForward and StartBackward and cleared to None by the finish and reset
        /// methods. Pause refuses to act while it is None.
        /// </summary>
        protected Direction Direction;
        /// <summary>
        /// Any value other than None makes the step-end path leave AnimManager instead of starting
        /// the next step, and it stops the finish methods from looping.
        /// </summary>
        protected PauseStyle PauseStyle;
        /// <summary>
        /// Records which way Resume should continue.
        /// </summary>
        protected Direction PauseDirection;

        /// <summary>
        /// The step being advanced. Its position is found again with IndexOf, so a step instance
        /// added twice always resolves to its first position.
        /// </summary>
        private UpdateInterface currentUpdateInterface;

        /// <summary>
        /// Origin is signalled on reset-forward, SetToOrigin and a backward finish. Update is
        /// signalled whenever a play starts. Destination is signalled on reset-backward,
        /// SetToDestination and a forward finish.
        /// </summary>
        public SimpleEvent OnOriginControll  = new SimpleEvent();
        public SimpleEvent OnUpdateControll  = new SimpleEvent();
        public SimpleEvent OnDestinationControll  = new SimpleEvent();

        public SimpleEvent OnStart = new SimpleEvent();
        public SimpleEvent OnUpdate = new SimpleEvent();
        public SimpleEvent OnFinish = new SimpleEvent();

        public SimpleEvent OnStartStep = new SimpleEvent();
        public SimpleEvent OnFinishStep = new SimpleEvent();

        public SimpleEvent OnStartForward = new SimpleEvent();
        public SimpleEvent OnUpdateForward = new SimpleEvent();
        public SimpleEvent OnFinishForward = new SimpleEvent();

        public SimpleEvent OnStartStepForward = new SimpleEvent();
        public SimpleEvent OnFinishStepForward = new SimpleEvent();

        public SimpleEvent OnStartBackward = new SimpleEvent();
        public SimpleEvent OnUpdateBackward = new SimpleEvent();
        public SimpleEvent OnFinishBackward = new SimpleEvent();

        public SimpleEvent OnStartStepBackward = new SimpleEvent();
        public SimpleEvent OnFinishStepBackward = new SimpleEvent();

        /// <summary>
        /// Only Stream, RootCalculator and Delay are handled. Any other UpdateInterface makes every
        /// dispatch helper throw except the two Remove helpers, which ignore it.
        /// </summary>
        private List<UpdateInterface> UpdateInterfaces = new List<UpdateInterface>();
        /// <summary>
        /// Playing means the stream is queued in either AnimManager list. A stream paused with
        /// AtOnce is therefore not playing, while one waiting for its step to end still is until
        /// that step finishes.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                return AnimManager.ForwardStreams.Contains(this) ||
                    AnimManager.BackwardStreams.Contains(this);
            }
        }

        public void Insert(int index, UpdateInterface updateInterface)
        {
            UpdateInterfaces.Insert(index, updateInterface);
        }
        public void Insert(int index, List<UpdateInterface> updateInterfaces)
        {
            // Each element is inserted at the same index, working from the last one back, which
            // keeps their order. Inserting [A, B] at 1 into [X, Y] gives X, B, Y and then X, A, B,
            // Y.
            for (int i = updateInterfaces.Count - 1; i >= 0; i--)
            {
                UpdateInterfaces.Insert(index, updateInterfaces[i]);
            }
        }
        public void Append(UpdateInterface updateInterface)
        {
            UpdateInterfaces.Add(updateInterface);
        }
        public void Append(List<UpdateInterface> updateInterfaces)
        {
            UpdateInterfaces.AddRange(updateInterfaces);
        }

        /// <summary>
        /// Returns false when no direction is playing. AtOnce dequeues the stream now. StepFinished
        /// only records the style, and the update methods dequeue the stream when the current step
        /// ends. Any other Direction value throws.
        /// </summary>
        public bool Pause(PauseStyle pauseStyle)
        {
            if (Direction == Direction.None)
                return false;

            if (Direction == Direction.Forward)
            {
                if (pauseStyle == PauseStyle.AtOnce)
                    AnimManager.RemoveForwardStream(this);
                PauseStyle = pauseStyle;
                PauseDirection = Direction.Forward;

                return true;
            }
            if (Direction == Direction.Backward)
            {
                if (pauseStyle == PauseStyle.AtOnce)
                    AnimManager.RemoveBackwardStream(this);
                PauseStyle = pauseStyle;
                PauseDirection = Direction.Backward;

                return true;
            }
            throw new Exception();
        }
        /// <summary>
        /// After an AtOnce pause the stream is requeued and continues the same step. After a
        /// StepFinished pause that step has already ended, so the next step is started, or the
        /// stream finishes if no step remains.
        /// </summary>
        public bool Resume()
        {
            if (IsPlaying)
            {
                Debug.LogError("Already playing");
                return false;
            }

            if (PauseDirection == Direction.Forward)
            {
                if (PauseStyle == PauseStyle.AtOnce)
                    AnimManager.AddForwardStream(this);
                else if (PauseStyle == PauseStyle.StepFinished)
                {
                    // Cleared first so that FinishForward, if reached, treats this as a normal
                    // finish and may loop.
                    PauseStyle = PauseStyle.None;
                    var isFinish = StartNextForward();

                    if (isFinish)
                        FinishForward();
                    else
                        AnimManager.AddForwardStream(this);
                }

                // With PauseDirection back at None, a second Resume without a new Pause reaches
                // the final throw.
                PauseStyle = PauseStyle.None;
                PauseDirection = Direction.None;
                return true;
            }
            if (PauseDirection == Direction.Backward)
            {
                if (PauseStyle == PauseStyle.AtOnce)
                    AnimManager.AddBackwardStream(this);
                else if (PauseStyle == PauseStyle.StepFinished)
                {
                    // Cleared first so that FinishBackward, if reached, may loop.
                    PauseStyle = PauseStyle.None;
                    var isFinish = StartPreviousBackward();

                    if (isFinish)
                        FinishBackward();
                    else
                        AnimManager.AddBackwardStream(this);
                }

                PauseStyle = PauseStyle.None;
                PauseDirection = Direction.None;
                return true;
            }
            throw new Exception();
        }

        /// <summary>
        /// Each handled type is sent to its own reset, and an unknown type throws.
        /// </summary>
        private void ResetToForward(UpdateInterface updateInterface)
        {
            if (updateInterface is Stream)
            {
                var stream = (Stream)updateInterface;
                stream.ResetToForward();
            }
            else if (updateInterface is RootCalculator)
            {
                var calculator = (RootCalculator)updateInterface;
                calculator.ResetToForward();
            }
            else if (updateInterface is Delay)
            {
                var delay = (Delay)updateInterface;
                delay.ResetToForward();
            }
            else
            {
                throw new Exception();
            }
        }
        private void ResetToBackward(UpdateInterface updateInterface)
        {
            if (updateInterface is Stream)
            {
                var stream = (Stream)updateInterface;
                stream.ResetToBackward();
            }
            else if (updateInterface is RootCalculator)
            {
                var calculator = (RootCalculator)updateInterface;
                calculator.ResetToBackward();
            }
            else if (updateInterface is Delay)
            {
                var delay = (Delay)updateInterface;
                delay.ResetToBackward();
            }
            else
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// A nested stream starts at its first step, and a calculator starts from the given time. A
        /// Delay is only rewound and is reported as started. The result tells StartForward whether
        /// to queue this stream.
        /// </summary>
        private bool StartForwardInterface(float time, UpdateInterface updateInterface)
        {
            if (updateInterface is Stream)
            {
                var stream = (Stream)updateInterface;
                return stream.StartForward(0, time);
            }
            else if (updateInterface is RootCalculator)
            {
                var calculator = (RootCalculator)updateInterface;
                return calculator.StartForward(time);
            }
            else if (updateInterface is Delay)
            {
                ResetToForward(updateInterface);
                return true;
            }
            else
            {
                throw new Exception();
            }
        }
        private bool StartBackwardInterface(float time, UpdateInterface updateInterface)
        {
            if (updateInterface is Stream)
            {
                var stream = (Stream)updateInterface;
                // A nested stream is played backward from its last step.
                return stream.StartBackward(stream.UpdateInterfaces.Count - 1, time);
            }
            else if (updateInterface is RootCalculator)
            {
                var calculator = (RootCalculator)updateInterface;
                return calculator.StartBackward(time);
            }
            else if (updateInterface is Delay)
            {
                ResetToBackward(updateInterface);
                return true;
            }
            else
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// A nested stream queues itself when it starts, but here the parent drives it through
        /// currentUpdateInterface, so it is taken off AnimManager's forward lists. A Delay is never
        /// queued, so nothing is done for it.
        /// </summary>
        private void RemoveForwardInterface(UpdateInterface updateInterface)
        {
            if (updateInterface is Stream)
            {
                var stream = (Stream)updateInterface;
                AnimManager.ForwardStreams.Remove(stream);
            }
            else if (updateInterface is RootCalculator)
            {
                var calculator = (RootCalculator)updateInterface;
                AnimManager.ForwardCalculators.Remove(calculator);
            }
        }
        private void RemoveBackwardInterface(UpdateInterface updateInterface)
        {
            if (updateInterface is Stream)
            {
                var stream = (Stream)updateInterface;
                AnimManager.BackwardStreams.Remove(stream);
            }
            else if (updateInterface is RootCalculator)
            {
                var calculator = (RootCalculator)updateInterface;
                AnimManager.BackwardCalculators.Remove(calculator);
            }
        }

        /// <summary>
        /// Dequeues the stream in both directions, clears the direction and any pending pause,
        /// rewinds every step to its origin, and then signals origin. LoopData is left unchanged.
        /// </summary>
        public void ResetToForward()
        {
            AnimManager.RemoveForwardStream(this);
            AnimManager.RemoveBackwardStream(this);
            Direction = Direction.None;
            PauseStyle = PauseStyle.None;

            for (int i = 0; i < UpdateInterfaces.Count; i++)
            {
                var updateInterface = UpdateInterfaces[i];
                ResetToForward(updateInterface);
            }

            OnOriginControll.Invoke();
        }
        public void RestartForward()
        {
            ResetToForward();
            StartForward();
        }

        /// <summary>
        /// The index selects the starting step and the time is handed into that step. The stream is
        /// queued only when the step reports that it started, but Direction and the start events
        /// are set either way.
        /// </summary>
        public bool StartForward(int index = 0, float time = 0)
        {
            var startSuccess = StartStepForward(index, time);

            if (startSuccess)
            {
                RemoveForwardInterface(UpdateInterfaces[index]);
                AnimManager.AddForwardStream(this);
            }

            Direction = Direction.Forward;

            OnUpdateControll.Invoke();

            OnStartForward.Invoke();
            OnStart.Invoke();

            return startSuccess;
        }
        /// <summary>
        /// The step becomes current before the step-start events fire, so listeners already see the
        /// new step.
        /// </summary>
        private bool StartStepForward(int index, float time)
        {
            var updateInterface = UpdateInterfaces[index];
            var startSuccess = StartForwardInterface(time, updateInterface);
            RemoveForwardInterface(updateInterface);
            currentUpdateInterface = UpdateInterfaces[index];

            OnStartStepForward.Invoke();
            OnStartStep.Invoke();

            return startSuccess;
        }
        /// <summary>
        /// Returns true when the current step was the last one. With three steps and the current
        /// step at index 2, the index becomes 3, which is beyond 2, so the forward play is done.
        /// The start result of the next step is ignored.
        /// </summary>
        private bool StartNextForward()
        {
            var index = UpdateInterfaces.IndexOf(currentUpdateInterface);
            index++;
            if (index <= UpdateInterfaces.Count - 1)
            {
                StartStepForward(index, 0);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true when this stream has stopped for now, either finished or dropped for a
        /// pending pause. When this stream is nested, the same value tells the parent that this
        /// step has ended.
        /// </summary>
        public bool UpdateForward(float deltaTime)
        {
            var oneIteration = currentUpdateInterface.UpdateForward(deltaTime);

            var isFinish = false;
            if (oneIteration)
            {
                OnFinishStepForward.Invoke();
                OnFinishStep.Invoke();

                if (PauseStyle == PauseStyle.None)
                    isFinish = StartNextForward();
                else
                    return AnimManager.RemoveForwardStream(this);
            }

            if (isFinish)
            {
                FinishForward();
                return true;
            }

            // Update events fire only on ticks where the play continues, including the tick on
            // which a new step began.
            OnUpdateForward.Invoke();
            OnUpdate.Invoke();

            return false;
        }

        /// <summary>
        /// FinishForward is public, so calling it directly also ends the play. A replay is
        /// scheduled only when no pause is pending.
        /// </summary>
        public void FinishForward()
        {
            AnimManager.RemoveForwardStream(this);
            Direction = Direction.None;
            OnDestinationControll.Invoke();

            OnFinishForward.Invoke();
            OnFinish.Invoke();

            if (PauseStyle == PauseStyle.None)
                SetForwardLoop();
        }
        private void SetForwardLoop()
        {
            // A count of 0, or the style None, ends looping here.
            if (LoopData.LoopCount == 0 || LoopData.LoopStyle == LoopStyle.None)
                return;

            LoopData.LoopCount--;
            if (LoopData.LoopStyle == LoopStyle.Repeat)
            {
                // The replay starts one frame later through DelayCall, not within this tick.
                // Repeat plays forward again from the first step, and Pingpong turns around and
                // plays backward from the last step.
                callUtility.DelayCall.Call(1, () =>
                {
                    StartForward();
                });
            }
            else if (LoopData.LoopStyle == LoopStyle.Pingpong)
            {
                callUtility.DelayCall.Call(1, () =>
                {
                    StartBackward(UpdateInterfaces.Count - 1);
                });
            }
        }

        /// <summary>
        /// Mirror of ResetToForward: every step is moved to its destination end and destination is
        /// signalled.
        /// </summary>
        public void ResetToBackward()
        {
            AnimManager.RemoveForwardStream(this);
            AnimManager.RemoveBackwardStream(this);

            Direction = Direction.None;
            PauseStyle = PauseStyle.None;

            for (int i = 0; i < UpdateInterfaces.Count; i++)
            {
                var updateInterface = UpdateInterfaces[i];
                ResetToBackward(updateInterface);
            }

            OnDestinationControll.Invoke();
        }
        public void RestartBackward()
        {
            ResetToBackward();
            StartBackward(UpdateInterfaces.Count - 1);
        }

        /// <summary>
        /// The default index of 0 starts backward play at the first step, so callers pass
        /// UpdateInterfaces.Count - 1 to play the whole list backward, as RestartBackward and the
        /// loops do.
        /// </summary>
        public bool StartBackward(int index = 0, float time = 0)
        {
            var startSuccess = StartStepBackward(index, time);

            if (startSuccess)
            {
                RemoveBackwardInterface(UpdateInterfaces[index]);
                AnimManager.AddBackwardStream(this);
            }

            Direction = Direction.Backward;

            OnUpdateControll.Invoke();

            OnStartBackward.Invoke();
            OnStart.Invoke();

            return startSuccess;
        }
        private bool StartStepBackward(int index, float time)
        {
            var updateInterface = UpdateInterfaces[index];
            var startSuccess = StartBackwardInterface(time, updateInterface);
            RemoveBackwardInterface(updateInterface);
            currentUpdateInterface = UpdateInterfaces[index];

            OnStartStepBackward.Invoke();
            OnStartStep.Invoke();

            return startSuccess;
        }
        /// <summary>
        /// Returns true when the current step was the first one. Index 0 becomes -1, so the
        /// backward play is done.
        /// </summary>
        private bool StartPreviousBackward()
        {
            var index = UpdateInterfaces.IndexOf(currentUpdateInterface);
            index--;
            if (index >= 0)
            {
                StartStepBackward(index, 0);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Mirror of UpdateForward, moving toward lower indices.
        /// </summary>
        public bool UpdateBackward(float deltaTime)
        {
            var oneIteration = currentUpdateInterface.UpdateBackward(deltaTime);

            var isFinish = false;
            if (oneIteration)
            {
                OnFinishStepBackward.Invoke();
                OnFinishStep.Invoke();

                if (PauseStyle == PauseStyle.None)
                    isFinish = StartPreviousBackward();
                else
                    return AnimManager.RemoveBackwardStream(this);
            }

            if (isFinish)
            {
                FinishBackward();
                return true;
            }

            OnUpdateBackward.Invoke();
            OnUpdate.Invoke();

            return false;
        }

        /// <summary>
        /// A backward finish ends at the origin, so origin is signalled.
        /// </summary>
        public void FinishBackward()
        {
            AnimManager.RemoveBackwardStream(this);
            Direction = Direction.None;
            OnOriginControll.Invoke();

            OnFinishBackward.Invoke();
            OnFinish.Invoke();

            if (PauseStyle == PauseStyle.None)
                SetBackwardLoop();
        }
        private void SetBackwardLoop()
        {
            if (LoopData.LoopCount == 0 || LoopData.LoopStyle == LoopStyle.None)
                return;

            LoopData.LoopCount--;
            if (LoopData.LoopStyle == LoopStyle.Repeat)
            {
                // Repeat plays backward again from the last step, and Pingpong turns around and
                // plays forward from the first step, one frame later.
                callUtility.DelayCall.Call(1, () =>
                {
                    StartBackward(UpdateInterfaces.Count - 1);
                });
            }
            else if (LoopData.LoopStyle == LoopStyle.Pingpong)
            {
                callUtility.DelayCall.Call(1, () =>
                {
                    StartForward();
                });
            }
        }

        /// <summary>
        /// Each Create method builds a new control and subscribes it to the three Controll events.
        /// Calling one twice gives two separate controls, and both receive every signal.
        /// </summary>
        public RaycastControll CreateRaycastControll()
        {
            var controll = new RaycastControll();
            OnOriginControll.AddListener(controll.SetOrigin);
            OnUpdateControll.AddListener(controll.SetUpdate);
            OnDestinationControll.AddListener(controll.SetDestination);
            return controll;
        }
        public InteractControll CreateInteractControll()
        {
            var controll = new InteractControll();
            OnOriginControll.AddListener(controll.SetOrigin);
            OnUpdateControll.AddListener(controll.SetUpdate);
            OnDestinationControll.AddListener(controll.SetDestination);
            return controll;
        }
        public EnableControll CreateEnableControll()
        {
            var controll = new EnableControll();
            OnOriginControll.AddListener(controll.SetOrigin);
            OnUpdateControll.AddListener(controll.SetUpdate);
            OnDestinationControll.AddListener(controll.SetDestination);
            return controll;
        }
        public ActiveControll CreateActiveControll()
        {
            var controll = new ActiveControll();
            OnOriginControll.AddListener(controll.SetOrigin);
            OnUpdateControll.AddListener(controll.SetUpdate);
            OnDestinationControll.AddListener(controll.SetDestination);
            return controll;
        }

        private bool IsInOrigin(UpdateInterface updateInterface)
        {
            if (updateInterface is Stream)
            {
                var stream = (Stream)updateInterface;
                return stream.IsInOrigin();
            }
            else if (updateInterface is RootCalculator)
            {
                var calculator = (RootCalculator)updateInterface;
                return calculator.IsInOrigin();
            }
            else if (updateInterface is Delay)
            {
                var delay = (Delay)updateInterface;
                return delay.IsInOrigin();
            }
            else
            {
                throw new Exception();
            }
        }
        private bool IsInDestination(UpdateInterface updateInterface)
        {
            if (updateInterface is Stream)
            {
                var stream = (Stream)updateInterface;
                return stream.IsInDestination();
            }
            else if (updateInterface is RootCalculator)
            {
                var calculator = (RootCalculator)updateInterface;
                return calculator.IsInDestination();
            }
            else if (updateInterface is Delay)
            {
                var delay = (Delay)updateInterface;
                return delay.IsInDestination();
            }
            else
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// True only when every step is at its origin, so an empty list also gives true. A nested
        /// stream answers the per-step check through this method.
        /// </summary>
        private bool IsInOrigin()
        {
            for (int i = 0; i < UpdateInterfaces.Count; i++)
            {
                var updateInterface = UpdateInterfaces[i];
                var isInOrigin = IsInOrigin(updateInterface);
                if (!isInOrigin)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// True only when every step is at its destination, so an empty list also gives true.
        /// </summary>
        private bool IsInDestination()
        {
            for (int i = 0; i < UpdateInterfaces.Count; i++)
            {
                var updateInterface = UpdateInterfaces[i];
                var isInDestination = IsInDestination(updateInterface);
                if (!isInDestination)
                {
                    return false;
                }
            }
            return true;
        }

        private void SetToOrigin(UpdateInterface updateInterface)
        {
            if (updateInterface is Stream)
            {
                var stream = (Stream)updateInterface;
                stream.SetToOrigin();
            }
            else if (updateInterface is RootCalculator)
            {
                var calculator = (RootCalculator)updateInterface;
                calculator.SetToOrigin();
            }
            else if (updateInterface is Delay)
            {
                var delay = (Delay)updateInterface;
                delay.SetToOrigin();
            }
            else
            {
                throw new Exception();
            }
        }
        private void SetToDestination(UpdateInterface updateInterface)
        {
            if (updateInterface is Stream)
            {
                var stream = (Stream)updateInterface;
                stream.SetToDestination();
            }
            else if (updateInterface is RootCalculator)
            {
                var calculator = (RootCalculator)updateInterface;
                calculator.SetToDestination();
            }
            else if (updateInterface is Delay)
            {
                var delay = (Delay)updateInterface;
                delay.SetToDestination();
            }
            else
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Jumps every step to its origin without changing queue membership, Direction or pause
        /// state, and then signals origin.
        /// </summary>
        public void SetToOrigin()
        {
            for (int i = 0; i < UpdateInterfaces.Count; i++)
            {
                var updateInterface = UpdateInterfaces[i];
                SetToOrigin(updateInterface);
            }

            OnOriginControll.Invoke();
        }
        /// <summary>
        /// Jumps every step to its destination, with the same limits as SetToOrigin, and then
        /// signals destination.
        /// </summary>
        public void SetToDestination()
        {
            for (int i = 0; i < UpdateInterfaces.Count; i++)
            {
                var updateInterface = UpdateInterfaces[i];
                SetToDestination(updateInterface);
            }

            OnDestinationControll.Invoke();
        }
    }
}
