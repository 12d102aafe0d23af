/*
 * Runs one tween over time. Timer moves by the deltaTime passed to UpdateForward or
 * UpdateBackward, Progress is Timer divided by Duration, and the curve functions chosen in the
 * constructor turn Progress into Lerp. Subclasses use Lerp to compute and publish the actual
 * value. A running calculator is registered in AnimManager's forward or backward list, and
 * IsPlaying is just that membership. Start, Finish, Pause and Resume move it between those lists
 * and fire the event groups. Loop handling schedules the next run through callUtility.DelayCall
 * instead of starting it inline.
 */
using System;
using UnityEngine;

namespace animUtility
{
    // 3 patterns
    // origin  ==> even ==> destination
    // origin  <== even <== destination
    // origin <=> even <=> destination
    public abstract class RootCalculator : UpdateInterface
    {
        public string Name;    
        // 时间计时器
        float Timer;
        // 运行持续时间
        float Duration;
        // 动画进度 0->1
        float Progress;
        // 值的补间 0->1
        protected float Lerp;

        // 运动轨迹
        public Locus Locus;
        //重复计数设置
        public LoopData LoopData;

        // 当前运行的方向
        protected Direction Direction;
        // 暂停样式
        protected PauseStyle PauseStyle;
        // 暂停前运行方向
        protected Direction PauseDirection;

        // 曲线样式
        protected Curve Curve;
        // 曲线参数
        protected CurveParameter Parameter;
        // 补间算法
        protected Func<float, CurveParameter, float /*Lerp*/> LerpFunction;
        // 进度算法
        protected Func<float, CurveParameter, float /*Progress*/> ProgressFunction;

        // 获得前进的值 Update函数 Forward Backward 都会调用
        protected abstract void GetForwardValue();    
        // 获得返回的值 BiBackward 调用
        protected abstract void GetBibackwardValue();
        // 获得返回的值 UniBackward 调用
        protected abstract void GetUnibackwardValue();
        // 获取Getter的值
        protected abstract void InvokeGetter();
        // 设置Setter的值  Update函数 Forward Backward 都会调用
        protected abstract void InvokeSetter();

        public abstract bool IsInOrigin(); // 是否处于起点值
        public abstract bool IsInDestination(); // 是否处于终点值

        // 起点值 状态的 动画控制事件
        public SimpleEvent OnOriginControll = new SimpleEvent();
        // 动画 状态的 动画控制事件
        public SimpleEvent OnUpdateControll = new SimpleEvent();
        // 终点值 状态的 动画控制事件
        public SimpleEvent OnDestinationControll = new SimpleEvent();

        // 请注意，开始/结束 事件只触发原点/终点之间的移动，不包含静止在原点/终点的状态。

        // 开始时触发
        public SimpleEvent OnStart = new SimpleEvent();
        // 更新时触发，将在保存动画的同时触发在 调用 OnStartForward/OnStartBackward 之前
        public SimpleEvent OnUpdate = new SimpleEvent();
        // 完成时触发
        public SimpleEvent OnFinish = new SimpleEvent();

        // 正播时触发
        public SimpleEvent OnStartForward = new SimpleEvent();
        // 正播时触及
        public SimpleEvent OnUpdateForward = new SimpleEvent();
        // 正播完成时触发
        public SimpleEvent OnFinishForward = new SimpleEvent();

        // 倒播时触发
        public SimpleEvent OnStartBackward = new SimpleEvent();
        // 倒播时触及
        public SimpleEvent OnUpdateBackward = new SimpleEvent();
        // 倒播完成时触发
        public SimpleEvent OnFinishBackward = new SimpleEvent();

        /// <summary>
        /// Locus defaults to Uni and LoopData to a zero count, so a new calculator plays once and
        /// runs backward along its forward path.
        /// </summary>
        public RootCalculator(float duration, Curve curve, CurveParameter parameter)
        {          
            this.Duration = duration;
            this.Parameter = parameter;

            // Default
            this.Locus = animUtility.Locus.Uni;
            // Default
            this.LoopData = new LoopData(0, LoopStyle.Repeat);

            // Params
            this.LerpFunction = CurveUtility.GetLerpFunction(curve);
            // Params
            this.ProgressFunction = CurveUtility.GetProgressFunction(curve);
        }

        // 正在播放中
        public bool IsPlaying
        {
            get
            {
                // This is false after a Pause with AtOnce, even though Direction keeps its old
                // value.
                return AnimManager.ForwardCalculators.Contains(this) ||
                    AnimManager.BackwardCalculators.Contains(this);
            }
        }
        // 复位到起始值
        public void ResetToForward()
        {   
            // Removing the calculator from both lists and clearing Direction before SetToOrigin
            // stops a running tween without firing any finish event.
            AnimManager.RemoveForwardCalculator(this);
            AnimManager.RemoveBackwardCalculator(this);
            this.Direction = Direction.None;
            // 获取起始值 并 传递
            SetToOrigin();
        }
        // 复位到起始值 然后开始播放
        public void RestartForward()
        {
            ResetToForward();
            StartForward();
        }
        // 开始播放 从当前值 正播 (已有循环则传递调用)
        public bool StartForward(float time = 0)
        {
            // From rest, time is an offset into the run: Duration 2 and time 0.5 give Timer 0.5
            // and Progress 0.25. A zero or negative Duration pins Progress to 0.
            if (Direction == Direction.None)
            {
                AnimManager.AddForwardCalculator(this);
                Timer = time;                
                Progress = Duration > 0 ? Timer / Duration : 0;
            }
            else if (Direction == Direction.Forward)
            {
                // Starting in the direction already set is refused. This also holds while paused
                // with AtOnce, since Direction is kept.
                return false;
            }
            else if (Direction == Direction.Backward)
            {
                AnimManager.RemoveBackwardCalculator(this);
                AnimManager.AddForwardCalculator(this);
                if (time == 0)
                {
                    // Reversing mid-run keeps the value continuous. Bi backward at lerp 0.3 shows
                    // the forward value for 0.7, so 1 - Lerp is mapped back through
                    // ProgressFunction and Timer is rebuilt from that progress.
                    if (Locus == Locus.Bi)
                    {
                        Progress = ProgressFunction(1 - Lerp, Parameter);
                        Timer = GetTimer(Progress);
                    }
                    // Uni 的情况Timer将保持不变
                }
                else
                {
                    Timer = time;
                    Progress = Duration > 0 ? Timer / Duration : 0;
                }
            }            
            this.Direction = Direction.Forward;
            // Endpoints are fetched from getters only at start, so a change in a getter's source
            // during a run takes effect on the next start.
            InvokeGetter();
            CalculateLerp(Progress);
            SetForwardValue();
            OnUpdateControll.Invoke();
            OnStart.Invoke();
            OnStartForward.Invoke();
            return true;
        }

        // 正播中
        public bool UpdateForward(float deltaTime)
        {
            // A zero or negative Duration finishes on the first update and snaps straight to the
            // end.
            if(Duration <= 0)
            {
                FinishForward();
                return true;
            }
            Timer += deltaTime;
            Progress = Timer / Duration;
            // Overshoot is not interpolated. Duration 0.5, Timer 0.4 and deltaTime 0.15 give
            // Progress 1.1, and FinishForward snaps the value to progress 1.
            if (Progress >= 1)
            {
                FinishForward();
                return true;
            }
            else
            {
                CalculateLerp(Progress);
                SetForwardValue();
                return false;
            }
        }

        // 正播 播完
        public void FinishForward()
        {
            // Direction is cleared before the finish events fire, so listeners can start a new run
            // from them.
            AnimManager.RemoveForwardCalculator(this);
            this.Direction = Direction.None;
            {
                Timer = Duration;
                Progress = 1;
                CalculateLerp(Progress);
                SetForwardValue();
            }
            OnDestinationControll.Invoke();
            OnFinishForward.Invoke();
            OnFinish.Invoke();

            // A StepFinished pause stops here, after the finish events; Resume later runs the loop
            // step that was skipped.
            if (this.PauseStyle == PauseStyle.StepFinished)
            {
                return;
            }
            // 循环处理
            SetForwardLoop();
        }

        void SetForwardLoop()
        {
            // LoopCount 为0或循环类型None时不开启循环
            if (this.LoopData.LoopCount != 0 && this.LoopData.LoopStyle != LoopStyle.None)
            {
                // LoopCount<0 时用负数表示无限循环
                this.LoopData.LoopCount--;
                // A run happens 1 + LoopCount times: a count of 2 goes to 1 and then 0 over two
                // restarts, and the third finish stops. Repeat calls StartForward from rest, so
                // Timer returns to 0 and the value jumps back to the origin side. Pingpong instead
                // starts backward from Timer equal to Duration.
                if (this.LoopData.LoopStyle == LoopStyle.Repeat)
                {
                    // 正向循环
                    callUtility.DelayCall.Call(1, () => { StartForward(); });
                }
                else if (LoopData.LoopStyle == LoopStyle.Pingpong)
                {
                    // 换向循环                
                    callUtility.DelayCall.Call(1, () => { StartBackward(); });
                }
            }
        }
        // 复位到终点值
        public void ResetToBackward()
        {
            AnimManager.RemoveForwardCalculator(this);
            AnimManager.RemoveBackwardCalculator(this);
            this.Direction = Direction.None;
            // 获取终点值 并 传递
            SetToDestination();
        }
        // 复位到终点值 然后开始播放
        public void RestartBackward()
        {
            ResetToBackward();
            StartBackward();
        }
        // 开始播放 从当前值 倒播
        public bool StartBackward(float time = 0)
        {
            if (Direction == Direction.None)
            {
                AnimManager.AddBackwardCalculator(this);
                // From rest, time counts back from the end: Duration 2 and time 0.5 give Timer 1.5
                // and Progress 0.75. A non-positive Duration pins Progress to 1.
                Timer = Duration - time;
                Progress = Duration > 0 ? Timer / Duration : 1;
            }
            else if (Direction == Direction.Forward)
            {
                AnimManager.RemoveForwardCalculator(this);
                AnimManager.AddBackwardCalculator(this);
                if (time == 0)
                {
                    if (Locus == Locus.Bi)
                    {
                        // Mirrors StartForward: the complement of the current Lerp is mapped back
                        // through ProgressFunction, so the Bi backward value starts where the
                        // forward one stopped.
                        Progress = ProgressFunction(1 - Lerp, Parameter);
                        Timer = GetTimer(Progress);
                    }
                    // Uni 的情况Timer将保持不变
                }
                else
                {
                    Timer = Duration - time;
                    Progress = Duration > 0 ? Timer / Duration : 1;
                }                                
            }
            else if (Direction == Direction.Backward)
            {
                return false;
            }
            this.Direction = Direction.Backward;
            InvokeGetter();
            CalculateLerp(Progress);
            SetBackwardValue();
            OnUpdateControll.Invoke();
            // OnStartBackward fires before OnStart here, the reverse of the order StartForward
            // uses.
            OnStartBackward.Invoke();
            OnStart.Invoke();
            return true;
        }
        // 倒播中
        public bool UpdateBackward(float deltaTime)
        {
            if (Duration <= 0)
            {
                FinishBackward();
                return true;
            }
            Timer -= deltaTime;
            Progress = Timer / Duration;
            // Timer falling to 0 or below ends the run, and FinishBackward snaps it to progress 0.
            if (Progress <= 0)
            {
                FinishBackward();
                return true;
            }
            else
            {
                CalculateLerp(Progress);
                SetBackwardValue();
                return false;
            }
        }

        // 倒播 播完
        public void FinishBackward()
        {
            AnimManager.RemoveBackwardCalculator(this);
            this.Direction = Direction.None;
            {
                Timer = 0;
                Progress = 0;
                CalculateLerp(Progress);
                SetBackwardValue();
            }
            OnOriginControll.Invoke();
            OnFinishBackward.Invoke();
            OnFinish.Invoke();

            if (this.PauseStyle == PauseStyle.StepFinished)
            {
                return;
            }
            // 循环处理
            SetBackwardLoop();
        }

        void SetBackwardLoop()
        {
            // LoopCount 为0或循环类型None时不开启循环
            if (this.LoopData.LoopCount != 0 && this.LoopData.LoopStyle != LoopStyle.None)
            {
                // LoopCount<0 时用负数表示无限循环
                this.LoopData.LoopCount--;
                if (this.LoopData.LoopStyle == LoopStyle.Repeat)
                {
                    // 正向循环                
                    callUtility.DelayCall.Call(1, () => { StartBackward(); });
                }
                else if (this.LoopData.LoopStyle == LoopStyle.Pingpong)
                {
                    // 换向循环                                
                    callUtility.DelayCall.Call(1, () => { StartForward(); });
                }
            }
        }
        // 暂停播放
        public bool Pause(PauseStyle pauseStyle)
        {
            // Pausing at rest does nothing and returns false.
            if (this.Direction == Direction.None)
            {
                return false;
            }
            else if (Direction == Direction.Forward)
            {
                // AtOnce leaves Direction set, so Start calls in the same direction are refused
                // until Resume. StepFinished lets the run continue to its finish, where only the
                // loop step is held back.
                if(pauseStyle == PauseStyle.AtOnce)
                {
                    // 立即去除事件处理者，在下一次时间遍历中停止运行
                    AnimManager.RemoveForwardCalculator(this);
                    PauseDirection = Direction.Forward;
                }
                else
                {
                    // 记录暂停时方向，当事件完成时，根据暂停时记录的状态停止运行
                    PauseDirection = Direction.Forward;
                }
                this.PauseStyle = pauseStyle;
                return true;
            }
            else if (Direction == Direction.Backward)
            {
                if (pauseStyle == PauseStyle.AtOnce)
                {
                    // 立即去除事件处理者，在下一次时间遍历中停止运行
                    AnimManager.RemoveBackwardCalculator(this);
                    PauseDirection = Direction.Backward;
                }
                else
                {
                    // 记录暂停时状态，当事件完成时，根据暂停时记录的状态停止运行
                    PauseDirection = Direction.Backward;
                }
                this.PauseStyle = pauseStyle;
                return true;
            }
            // Reached only when Direction holds a value other than None, Forward or Backward.
            throw new Exception();
        }
        // 继续播放
        public bool Resume()
        {
            // A StepFinished pause whose run has not finished yet is still playing, so resuming it
            // then is refused with an error log.
            if (IsPlaying)
            {
                Debug.LogError("Already playing");
                return false;
            }
            else if (PauseDirection == Direction.Forward)
            {
                // AtOnce re-registers the calculator with Timer untouched, so the run continues
                // from where it stopped.
                if (PauseStyle == PauseStyle.AtOnce)
                {
                    // 添加处理者
                    AnimManager.AddForwardCalculator(this);
                }
                else if (PauseStyle == PauseStyle.StepFinished)
                {
                    // 循环处理
                    SetForwardLoop();
                }
                // 没有 第三种方式                
                this.PauseStyle = PauseStyle.None;
                this.PauseDirection = Direction.None;
                return true;
            }
            else if (PauseDirection == Direction.Backward)
            {
                if (PauseStyle == PauseStyle.AtOnce)
                {
                    // 添加处理者
                    AnimManager.AddBackwardCalculator(this);
                }
                else if (PauseStyle == PauseStyle.StepFinished)
                {
                    // 循环处理
                    SetBackwardLoop();
                }
                // 没有 第三种方式                
                this.PauseStyle = PauseStyle.None;
                this.PauseDirection = Direction.None;
                return true;
            }
            // Calling Resume with no recorded pause direction, for example twice in a row, throws.
            throw new Exception();
        }
        // 计算补间值
        protected void CalculateLerp(float progress)
        {
            // Lerp is derived from progress only here; SetLerp bypasses the curve.
            Lerp = LerpFunction(progress, Parameter);
        }

        // 根据进度设置计时器
        float GetTimer(float progress)
        {
            return progress * Duration;
        }
        // 直接设置补间值
        public void SetLerp(float lerp)
        {
            // Neither SetLerp nor SetProgress touches Timer, Direction or the manager lists, so a
            // running tween overwrites the value on its next update.
            this.Lerp = lerp;
            SetForwardValue();
        }

        // 直接设置进度值
        public void SetProgress(float progress)
        {
            this.Progress = progress;
            CalculateLerp(Progress);
            SetForwardValue();
        }

        protected virtual void SetForwardValue()
        {
            GetForwardValue();
            InvokeSetter();
            OnUpdateForward.Invoke();
            OnUpdate.Invoke();
        }

        protected virtual void SetBackwardValue()
        {
            // Locus values other than Bi and Uni leave Value as last computed, yet the setter and
            // update events still fire.
            if(Locus == animUtility.Locus.Bi)
            {
                GetBibackwardValue();
            }
            else if(Locus == animUtility.Locus.Uni)
            {
                GetUnibackwardValue();
            }
            InvokeSetter();
            OnUpdateBackward.Invoke();
            OnUpdate.Invoke();
        }

        // Raycast True 为可操作
        public RaycastControll CreateRaycastControll()
        {
            // Each factory call subscribes a new controller to the three control events and none
            // is removed here, so repeated calls accumulate controllers. The origin event fires on
            // SetToOrigin and FinishBackward, the update event on each start, and the destination
            // event on SetToDestination and FinishForward.
            RaycastControll controller = new RaycastControll();
            OnOriginControll.AddListener(controller.SetOrigin);
            OnUpdateControll.AddListener(controller.SetUpdate);
            OnDestinationControll.AddListener(controller.SetDestination);
            return controller;
        }
        // Interact True 为可操作
        public InteractControll CreateInteractControll()
        {
            InteractControll controller = new InteractControll();
            OnOriginControll.AddListener(controller.SetOrigin);
            OnUpdateControll.AddListener(controller.SetUpdate);
            OnDestinationControll.AddListener(controller.SetDestination);
            return controller;
        }
        // Enable True 为启用 照射组件enable
        public EnableControll CreateEnableControll()
        {
            EnableControll controller = new EnableControll();
            OnOriginControll.AddListener(controller.SetOrigin);
            OnUpdateControll.AddListener(controller.SetUpdate);
            OnDestinationControll.AddListener(controller.SetDestination);
            return controller;
        }
        // Active True 为激活 激活照射组件的GameObject
        public ActiveControll CreateActiveControll()
        {
            ActiveControll controller = new ActiveControll();
            OnOriginControll.AddListener(controller.SetOrigin);
            OnUpdateControll.AddListener(controller.SetUpdate);
            OnDestinationControll.AddListener(controller.SetDestination);
            return controller;
        }

        // 设置到起点值
        public void SetToOrigin()
        {
            // Uses the endpoints last fetched, since getters are not invoked here. Lerp 0 through
            // the forward formula yields Origin exactly.
            Lerp = 0;
            GetForwardValue();
            InvokeSetter();
            OnOriginControll.Invoke();
        }

        // 设置到终点值
        public void SetToDestination()
        {
            // Lerp 1 gives Destination. Unlike FinishForward, no finish events or loop step
            // follow.
            Lerp = 1;
            GetForwardValue();
            InvokeSetter();
            OnDestinationControll.Invoke();
        }

    }
}
