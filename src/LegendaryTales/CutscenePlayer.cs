/*
 * Collects child cutscenes named prefix plus index and keeps one active at a time. It walks
 * cutsceneIndex toward targetIndex one cutscene per step, playing forward or rewinding. play
 * starts the current cutscene and schedules moveCompleteHandler for its total time plus 0.1 s; the
 * handler marks the index finished, steps back after a rewind, and calls updatePlay again until
 * the two indices meet and OnMoveComplete fires. Start clamps the auto-play range, jumps to its
 * start, then plays to its end. Position seeks within the current cutscene.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LegendaryTales
{
    /// <summary>
    /// cutscene播放 进度管理器
    /// </summary>
    public class CutscenePlayer : MonoBehaviour
    {
        /// <summary>
        /// Children are looked up as this prefix followed by 0, 1, 2 and so on.
        /// </summary>
        public string cutscenePrefix = "Cutscene_";
        public bool autoPlay = true;
        /// <summary> 自动播放 起始阶段 </summary>
        public int autoPlayStartIndex;
        /// <summary> 自动播放 结束阶段 </summary>
        public int autoPlayEndIndex;

        /// <summary> 动画播放完毕 </summary>
        public System.Action OnMoveComplete;
        /// <summary> 容器 </summary>
        public Transform cutsceneContainer;
        /// <summary> 当前所在位置 </summary>
        int cutsceneIndex = 0;
        /// <summary> 目标索引 </summary>
        int targetIndex = 0;
        /// <summary> 当前播放的索引中的动画是否结束 </summary>
        bool curIndexIsOver = false;
        /// <summary> 是否回退动画 </summary>
        bool isRewind = false;
        /// <summary> Cutscene容器 </summary>
        List<Cutscene> list_cutscene = new List<Cutscene>();

        /// <summary> 当前播放进度 </summary>
        float position = 0;
        /// <summary> 当前播放进度 </summary>
        public float Position
        {
            get { return position; }
            set
            {
                position = value;
                // Values are clamped to the range 0 to 1.
                if (position < 0) position = 0; else if (position > 1) position = 1;

                float mTotalTime = currentCutscene.GetTotalTime();
                mTotalTime *= position;
                // A tiny amount is subtracted from the scaled time, so position 1 seeks just
                // before the total time and position 0 just below zero.
                mTotalTime -= 0.00001f;
                currentCutscene.UpdateCutscene(mTotalTime, false, false);
            }
        }

        /// <summary> 当前所在位置 </summary>
        public int CutsceneIndex {get { return cutsceneIndex; }}
        /// <summary> Cutscene数量 </summary>
        public int CutsceneCount {get { return list_cutscene.Count; } }
        /// <summary>
        /// Read-only wrapper over the live list, so it reflects later changes.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<Cutscene> CutsceneList {get { return list_cutscene.AsReadOnly(); }}

        public void Awake()
        {
            if (cutsceneContainer == null) cutsceneContainer = this.transform;

            // Index 0 may be missing without ending the scan; from 1 on, the first missing index
            // stops it. For example, children 0, 1 and 3 yield only 0 and 1, while children 1 and
            // 2 yield 1 and 2.
            int idx = 0;
            while (true)
            {
                Transform tranChild = cutsceneContainer.Find(cutscenePrefix + idx);
                if (tranChild == null && idx != 0) break;
                if (tranChild != null)
                {
                    Cutscene cutscene = tranChild.GetComponent<Cutscene>();
                    // Each found cutscene has playOnStart cleared and is deactivated; play and
                    // updateActiveCutscene activate them later.
                    cutscene.playOnStart = false;
                    list_cutscene.Add(cutscene);
                    tranChild.gameObject.SetActive(false);
                }

                idx += 1;
            }
        }

        void Start()
        {
            if(autoPlay) {
                // The inspector values are 1-based: start 1 becomes index 0, and start 0 becomes
                // -1 and is clamped to 0.
                autoPlayStartIndex--;
                if(autoPlayStartIndex < 0) {
                    autoPlayStartIndex = 0;
                } else if(autoPlayStartIndex >= CutsceneCount) {
                    autoPlayStartIndex = CutsceneCount - 1;
                }

                // An end of 0 or less means the last cutscene: it is set to the count, and the
                // decrement below makes it count-1.
                if(autoPlayEndIndex <= 0) {
                    // 自动播放到最后一个
                    autoPlayEndIndex = CutsceneCount;
                }
                autoPlayEndIndex--;
                if(autoPlayEndIndex < 0) {
                    autoPlayEndIndex = 0;
                } else if(autoPlayEndIndex >= CutsceneCount) {
                    autoPlayEndIndex = CutsceneCount - 1;
                }

                // 跳转到
                JumpTo(autoPlayStartIndex);

                // 播放到
                PlayTo(autoPlayEndIndex, true);
            }
            // Runs even when autoPlay is off, leaving only cutscene 0 active in that case.
            updateActiveCutscene();
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="isRewind">播放前进还是回退动画</param>
        void play(bool isRewind = false)
        {
            // Cancelling the pending moveCompleteHandler keeps an interrupted cutscene from
            // advancing the index later. Completion is detected by time alone: the total time plus
            // 0.1 s, not a cutscene event.
            CancelInvoke();
            curIndexIsOver = false;
            this.isRewind = isRewind;
            updateActiveCutscene();

            // 处理播放
            if (isRewind)
            {
                currentCutscene.Rewind();
            }
            else
            {
                currentCutscene.Play();
            }

            // 创建异步来确认动画是否完成
            Invoke("moveCompleteHandler", currentCutscene.GetTotalTime() + 0.1f);
        }


        /// <summary>
        /// 更新激活状态(播放前 播放后)
        /// </summary>
        void updateActiveCutscene()
        {
            // Resets the backing field without seeking; every other cutscene is stopped and
            // hidden, and the current one is shown.
            position = 0;
            // 更新active
            foreach (Cutscene mCutscene in list_cutscene)
            {
                if (mCutscene != currentCutscene)
                {
                    mCutscene.Stop();
                    mCutscene.gameObject.SetActive(false);
                }
            }
            currentCutscene.gameObject.SetActive(true);
        }

        /// <summary>
        /// 确认播放结束
        /// </summary>
        void moveCompleteHandler()
        {
            curIndexIsOver = true;
            if (isRewind)
            {
                // Only a rewind moves the index here, and the index never goes below 0; forward
                // steps happen in updatePlay.
                cutsceneIndex--;
                if (cutsceneIndex < 0) cutsceneIndex = 0;
            }
            updatePlay();
        }


        /// <summary>
        /// 顺序播放
        /// </summary>
        public void Play()
        {
            play(false);
        }
        /// <summary>
        /// 停止播放
        /// </summary>
        public void Stop()
        {
            CancelInvoke();
            currentCutscene.Stop();
        }
        /// <summary>
        /// 播放下一个<只播放当前索引，若当前索引已经播放完毕，直接播放下一个节点>
        /// </summary>
        public void GoNext()
        {
            // If the current index has finished, updatePlay advances and plays the next one;
            // otherwise it finishes the current index first, then moves on.
            PlayTo(cutsceneIndex + 1);
        }
        /// <summary>
        /// 播放上一个
        /// </summary>
        public void GoPrev()
        {
            // Rewinds the current cutscene, then ends on the previous index without rewinding that
            // one. At index 0 the range check logs an error and nothing happens.
            PlayTo(cutsceneIndex - 1);
        }

        /// <summary>
        /// 跳转到
        /// </summary>
        /// <param name="index"></param>
        /// <param name="toEnd"></param>
        public void JumpTo(int index, bool toEnd = false)
        {
            if (index < 0 || index >= CutsceneCount)
            {
                Logger.LogError(string.Format("index:{0} 超出有效范围 0-{1}", index, (CutsceneCount - 1)));
                return;
            }
            // Stop cancels any pending completion, and both indices are then set equal, so no
            // stepping follows.
            Stop();
            targetIndex = index;
            cutsceneIndex = index;
            updateActiveCutscene();
            if (toEnd)
            {
                // Seeks through Position to just before the end and marks the index finished, so a
                // later forward play moves on instead of replaying this index.
                Position = 1;
            }
            else
            {
                // Otherwise seeks to 0.01 s, near the cutscene's opening state.
                currentCutscene.UpdateCutscene(0.01f, false, false);
            }
            curIndexIsOver = toEnd;
        }

        /// <summary>
        /// 播放到
        /// </summary>
        /// <param name="index"></param>
        public void PlayTo(int index, bool rePlay = false)
        {
            // Only logs a warning; playback is not stopped here.
            if (currentCutscene.playing)
            {
                Logger.LogWarning("当前正在播放中，中断并播放到新的索引");
            }
            if (index < 0 || index >= CutsceneCount)
            {
                Logger.LogError(string.Format("index:{0} 超出有效范围 0-{1}", index, (CutsceneCount - 1)));
                return;
            }
            
            targetIndex = index;
            updatePlay(rePlay);
        }

        /// <summary>
        /// 更新动画 正放或倒放
        /// </summary>
        void updatePlay(bool rePlay = false)
        {
            // Going forward, the index advances only if the current cutscene is finished; an
            // unfinished one is played first.
            if (targetIndex > cutsceneIndex)
            {
                // 正向播放
                if (curIndexIsOver)
                {
                    // 已经播放完上个索引，当前索引存在 则需要增一
                    cutsceneIndex += 1;
                }

                play();
            }
            else if (targetIndex < cutsceneIndex)
            {
                // 倒序播放
                play(true);
            }
            else
            {

                // With equal indices, rePlay plays the current cutscene again, as Start does when
                // the auto-play range is a single index; otherwise the move is complete and
                // OnMoveComplete fires.
                if (rePlay)
                {
                    play();
                }
                else
                {
                    if (OnMoveComplete != null)
                    {
                        OnMoveComplete();
                    }
                }
            }
        }


        /// <summary>
        /// 获取当前播放的对象
        /// </summary>
        Cutscene currentCutscene
        {
            get
            {
                // Indexes the list directly, so anything touching the current cutscene needs at
                // least one cutscene found in Awake.
                return list_cutscene[cutsceneIndex];
            }
        }


        /// <summary> 播放中 </summary>
        public bool IsPlaying
        {
            get { return currentCutscene.playing; }
        }
    }
}
