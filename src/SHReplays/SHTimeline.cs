/*
 * Records key frames for one tracked object and plays them back onto a mimic object by time.
 * Recording appends to the Timeline list in this order: RecordFirstFrame, then repeated
 * RecordFrame calls, then RecordLastFrame. A run of unchanged states is stored as one key frame
 * plus a copy stamped with the last time that state was seen. PrepareForPlayback moves the list
 * into the TimelineForPlayback array, then SimulateFirstFrame and UpdateMimicObject seek through
 * it with a cursor kept in index. SHMaterialPropertyTimeline writes its material index and
 * property ID onto the recorded object or mimic component before each base call.
 */
using System.Collections.Generic;
using System.Linq;

namespace SHReplays
{
    public class SHTimeline
    {
        /// <summary>
        /// Factory for the concrete key frame type; every frame this class adds comes from it.
        /// </summary>
        public delegate SHKeyFrame CreateNewKeyFrameDelegate();

        public LinkedList<SHKeyFrame> Timeline = new LinkedList<SHKeyFrame>();
        public SHKeyFrame[] TimelineForPlayback;
        public CreateNewKeyFrameDelegate CreateNewKeyFrame;

        /// <summary>
        /// Playback cursor into TimelineForPlayback, -1 until SimulateFirstFrame sets it to 0;
        /// UpdateMimicObject seeks from wherever the last call left it, so small time steps cost
        /// few steps.
        /// </summary>
        protected int index = -1;
        protected int prevIndex = -1;
        /// <summary>
        /// Latest time at which the recorded state still matched the last key frame; 0 means no run
        /// of unchanged frames is pending.
        /// </summary>
        protected float prevTime;

        public SHTimeline(CreateNewKeyFrameDelegate createNewKeyFrame)
        {
            CreateNewKeyFrame = createNewKeyFrame;
        }

        public virtual void PrepareForPlayback()
        {
            // The list is emptied after copying, so any later recording starts a fresh timeline.
            TimelineForPlayback = Timeline.ToArray();
            Timeline.Clear();
        }

        public virtual void SimulateFirstFrame(SHMimicObject mimic)
        {
            // Needs at least one frame from PrepareForPlayback; indexing an empty array throws.
            index = 0;
            UpdateMimicObject(mimic, TimelineForPlayback[index].Time);
        }

        public virtual void RecordFirstFrame(LanridorThis lanridorThis)
        {
            // When recording starts after time 0 on an empty timeline, an invisible frame at 0
            // goes first, so playback before the first real frame keeps the mimic hidden.
            if (SHReplaysManager.Instance.CurrentTime != 0)
            {
                if (Timeline.Count == 0)
                {
                    SHKeyFrame fakeFirst = CreateNewKeyFrame();
                    fakeFirst.Init(lanridorThis);
                    fakeFirst.Visible = false;
                    fakeFirst.Time = 0;
                    Timeline.AddLast(fakeFirst);
                }
            }

            SHKeyFrame newFrame = CreateNewKeyFrame();
            newFrame.Init(lanridorThis);
            newFrame.Time = SHReplaysManager.Instance.CurrentTime;
            // Clears any pending unchanged run so it does not leak into this recording.
            prevTime = 0;

            Timeline.AddLast(newFrame);
        }

        public virtual void RecordLastFrame(LanridorThis lanridorThis)
        {
            SHKeyFrame lastFrame = GetLastKeyFrame();
            // A pending unchanged run is closed with a copy of the last key frame at prevTime, so
            // the held state ends where it was last seen before the invisible closing frame hides
            // the mimic.
            if (prevTime != 0 && lastFrame != null)
            {
                SHKeyFrame newFrame = lastFrame.GetCopy();
                newFrame.Time = prevTime;
                Timeline.AddLast(newFrame);
            }

            SHKeyFrame lastFrameAfter = CreateNewKeyFrame();
            lastFrameAfter.Init(lanridorThis);
            lastFrameAfter.Visible = false;
            lastFrameAfter.Time = SHReplaysManager.Instance.CurrentTime;
            Timeline.AddLast(lastFrameAfter);

            prevTime = 0;
        }

        public virtual void RecordFrame(LanridorThis lanridorThis)
        {
            SHKeyFrame lastFrame = GetLastKeyFrame();
            bool isAdded = true;

            if (lastFrame != null)
            {
                // Example: states equal at 1.0, 1.1 and 1.2, different at 1.3. The frame from 1.0
                // stays, prevTime becomes 1.1 then 1.2, and at 1.3 a copy stamped 1.2 is added
                // before the new state, so playback holds steady until 1.2.
                if (lastFrame.IsEqual(lanridorThis))
                {
                    prevTime = SHReplaysManager.Instance.CurrentTime;
                    isAdded = false;
                }
                else if (prevTime != 0)
                {
                    SHKeyFrame newFrame = lastFrame.GetCopy();
                    newFrame.Time = prevTime;
                    Timeline.AddLast(newFrame);

                    prevTime = 0;
                }
            }

            if (isAdded)
            {
                SHKeyFrame newFrame = CreateNewKeyFrame();
                newFrame.Init(lanridorThis);
                Timeline.AddLast(newFrame);
            }
        }

        public virtual void UpdateMimicObject(SHMimicObject mimic, float time)
        {
            // An exact time match applies the frame alone, with no previous frame and time 0.
            if (TimelineForPlayback[index].Time.Equals(time))
            {
                mimic.SetMimicObjectActive(TimelineForPlayback[index].Visible);
                TimelineForPlayback[index].ApplyKeyFrame(mimic.MimicComponent, null, 0);
            }
            else
            {
                bool isCurrentTimeBefore = false;
                prevIndex = index;

                // Forward seek stops on the first frame with Time >= time, prevIndex one behind;
                // times [0,1,2] from index 0 with time 1.5 end with index 2 and prevIndex 1.
                if (TimelineForPlayback[index].Time < time)
                {
                    do
                    {
                        prevIndex = index;
                        index++;
                    }
                    while (index < TimelineForPlayback.Length && TimelineForPlayback[index].Time < time);
                }
                else if (TimelineForPlayback[index].Time > time)
                {
                    // Backward seek stops on the last frame with Time <= time, prevIndex one after
                    // it.
                    isCurrentTimeBefore = true;
                    do
                    {
                        prevIndex = index;
                        index--;
                    }
                    while (index >= 0 && TimelineForPlayback[index].Time > time);
                }

                if (index >= 0 && index < TimelineForPlayback.Length)
                {
                    if (TimelineForPlayback[index].Time.Equals(time))
                    {
                        mimic.SetMimicObjectActive(TimelineForPlayback[index].Visible);
                        TimelineForPlayback[index].ApplyKeyFrame(mimic.MimicComponent, null, 0);
                    }
                    else
                    {
                        // In both directions the later frame's ApplyKeyFrame gets the earlier
                        // frame and the time, and visibility follows the earlier frame, so an
                        // invisible frame hides the mimic until the next one.
                        if (!isCurrentTimeBefore)
                        {
                            mimic.SetMimicObjectActive(TimelineForPlayback[prevIndex].Visible);
                            if (TimelineForPlayback[prevIndex].Visible)
                                TimelineForPlayback[index].ApplyKeyFrame(mimic.MimicComponent, TimelineForPlayback[prevIndex], time);
                        }
                        else
                        {
                            mimic.SetMimicObjectActive(TimelineForPlayback[index].Visible);
                            if (TimelineForPlayback[index].Visible)
                                TimelineForPlayback[prevIndex].ApplyKeyFrame(mimic.MimicComponent, TimelineForPlayback[index], time);
                        }

                        // The cursor returns to the trailing frame: the earlier one after a
                        // forward seek, the later one after a backward seek.
                        index = prevIndex;
                    }
                }
                else
                {
                    // Time lies outside the array; the cursor goes back to the end frame and only
                    // its visibility is applied.
                    index = prevIndex;
                    mimic.SetMimicObjectActive(TimelineForPlayback[index].Visible);
                }
            }
        }

        /// <summary>
        /// Tail of the recording list, or null while it is empty.
        /// </summary>
        protected virtual SHKeyFrame GetLastKeyFrame()
        {
            SHKeyFrame lastFrame = null;
            if (Timeline.Count > 0)
            {
                lastFrame = Timeline.Last.Value;
            }
            return lastFrame;
        }
    }

    public class SHMaterialPropertyTimeline : SHTimeline
    {
        public int MaterialIndex = -1;
        public int PropertyID = -1;

        public SHMaterialPropertyTimeline(CreateNewKeyFrameDelegate createNewKeyFrame, int materialIndex, int propertyId) : base(createNewKeyFrame)
        {
            MaterialIndex = materialIndex;
            PropertyID = propertyId;
        }

        /// <summary>
        /// The fields live on the shared object, so they are set before every base call and replace
        /// whatever an earlier call left there.
        /// </summary>
        protected void PushPropertyInfo(LanridorThis lanridorThis)
        {
            lanridorThis.CurrentMaterialIndex = MaterialIndex;
            lanridorThis.CurrentMaterialPropertyID = PropertyID;
        }

        protected void PushPropertyInfo(SHMimicObject mimic)
        {
            mimic.MimicComponent.CurrentMaterialIndex = MaterialIndex;
            mimic.MimicComponent.CurrentMaterialPropertyID = PropertyID;
        }

        public override void RecordFirstFrame(LanridorThis lanridorThis)
        {
            PushPropertyInfo(lanridorThis);
            base.RecordFirstFrame(lanridorThis);
        }

        public override void RecordLastFrame(LanridorThis lanridorThis)
        {
            PushPropertyInfo(lanridorThis);
            base.RecordLastFrame(lanridorThis);
        }

        public override void RecordFrame(LanridorThis lanridorThis)
        {
            PushPropertyInfo(lanridorThis);
            base.RecordFrame(lanridorThis);
        }

        public override void UpdateMimicObject(SHMimicObject mimic, float time)
        {
            PushPropertyInfo(mimic);
            base.UpdateMimicObject(mimic, time);
        }
    }
}
