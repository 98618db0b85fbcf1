// Stand-in for DirectShow (Windows' COM media graph and its video renderer), which cannot run
// under Mono. It holds only what DShow_Wrapper calls. FilterGraph reads a clip's AVI main header
// and keeps a play position that moves with the clock; it decodes and shows no picture.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DirectShowLib
{
    [Flags]
    public enum WindowStyle
    {
        ClipSiblings = 0x04000000,
        ClipChildren = 0x02000000,
        Child = 0x40000000
    }

    public enum OABool
    {
        False = 0
    }

    [Flags]
    public enum AMSeekingSeekingFlags
    {
        NoPositioning = 0,
        AbsolutePositioning = 1,
        Segment = 8
    }

    [Flags]
    public enum AMSeekingSeekingCapabilities
    {
        CanSeekAbsolute = 1
    }

    public enum EventCode
    {
        Complete = 1,
        VideoSizeChanged = 10
    }

    /// <summary>
    /// A 64-bit position handed to IMediaSeeking.SetPositions.
    /// </summary>
    public class DsLong
    {
        internal readonly long Value;

        public DsLong(long value)
        {
            Value = value;
        }

        public static implicit operator DsLong(long value)
        {
            return new DsLong(value);
        }
    }

    public static class DsError
    {
        /// <summary>
        /// Throws for a failing (negative) HRESULT.
        /// </summary>
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
            {
                throw new COMException("HRESULT 0x" + hr.ToString("X8"), hr);
            }
        }
    }

    public interface IGraphBuilder
    {
        int RenderFile(string file, string playList);
    }

    public interface IMediaControl
    {
        int Run();
        int Pause();
        int Stop();
    }

    public interface IMediaEventEx
    {
        int SetNotifyWindow(IntPtr hwnd, int msg, IntPtr instanceData);
        /// <summary>
        /// DirectShow waits up to timeout milliseconds for an event. The stub ignores the timeout
        /// and returns E_ABORT at once when its queue is empty.
        /// </summary>
        int GetEvent(out EventCode code, out IntPtr param1, out IntPtr param2, int timeout);
        int FreeEventParams(EventCode code, IntPtr param1, IntPtr param2);
    }

    public interface IMediaSeeking
    {
        int SetTimeFormat(Guid format);
        int GetCapabilities(out AMSeekingSeekingCapabilities capabilities);
        int GetPositions(out long current, out long stop);
        int SetPositions(DsLong current, AMSeekingSeekingFlags currentFlags, DsLong stop, AMSeekingSeekingFlags stopFlags);
    }

    public interface IMediaPosition
    {
        int get_Duration(out double length);
        int get_CurrentPosition(out double time);
        int put_CurrentPosition(double time);
        int get_Rate(out double rate);
        int put_Rate(double rate);
    }

    public interface IVideoWindow
    {
        int put_Owner(IntPtr owner);
        int put_WindowStyle(WindowStyle style);
        int put_Visible(OABool visible);
        int SetWindowPosition(int left, int top, int width, int height);
        int get_Width(out int width);
        int get_Height(out int height);
    }

    public interface IBasicVideo
    {
        int GetVideoSize(out int width, out int height);
    }

    public interface IBasicAudio
    {
        int get_Volume(out int volume);
        int put_Volume(int volume);
    }

    public interface IVideoFrameStep
    {
        int CanStep(int multiple, object stepObject);
    }

    /// <summary>
    /// The filter graph of one clip.
    /// </summary>
    public class FilterGraph : IGraphBuilder, IMediaControl, IMediaEventEx, IMediaSeeking, IMediaPosition,
        IVideoWindow, IBasicVideo, IBasicAudio, IVideoFrameStep
    {
        private const int S_OK = 0;
        private const int E_ABORT = unchecked((int)0x80004004);
        private const int E_FAIL = unchecked((int)0x80004005);
        private const int E_FILE_NOT_FOUND = unchecked((int)0x80070002);
        private static readonly Guid TimeFormatFrame = new Guid("7b785570-8c82-11cf-bc0c-00aa00ac74f6");
        private const double MediaTimeUnit = 1e-7;

        private enum State { Stopped, Paused, Running }

        private readonly object sync = new object();
        private readonly Queue<EventCode> events = new Queue<EventCode>();
        private readonly Stopwatch clock = new Stopwatch();
        private System.Threading.Timer endTimer;
        private State state = State.Stopped;

        private double frameSeconds;
        private double duration;
        private int videoWidth;
        private int videoHeight;
        private double seekUnit = MediaTimeUnit;
        private double position;
        private double rate = 1.0;

        private Control notifyControl;
        private int notifyMsg;
        private IntPtr notifyParam;
        private IntPtr owner;
        private WindowStyle windowStyle;
        private OABool visible;
        private int windowWidth;
        private int windowHeight;
        private int volume;

        #region IGraphBuilder

        /// <summary>
        /// DirectShow builds a playback graph for any format it can render. This stub accepts only
        /// a RIFF AVI file with an avih header and returns E_FAIL for anything else.
        /// </summary>
        public int RenderFile(string file, string playList)
        {
            if (!File.Exists(file))
            {
                return E_FILE_NOT_FOUND;
            }
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                if (reader.BaseStream.Length < 12 || ReadId(reader) != "RIFF")
                {
                    return E_FAIL;
                }
                reader.ReadUInt32();
                if (ReadId(reader) != "AVI " || !FindMainHeader(reader, reader.BaseStream.Length))
                {
                    return E_FAIL;
                }
            }
            return S_OK;
        }

        private static string ReadId(BinaryReader reader)
        {
            return Encoding.ASCII.GetString(reader.ReadBytes(4));
        }

        /// <summary>
        /// Walks the chunks up to end, into LIST chunks, and reads the first avih chunk.
        /// </summary>
        private bool FindMainHeader(BinaryReader reader, long end)
        {
            Stream s = reader.BaseStream;
            while (s.Position + 8 <= end)
            {
                string id = ReadId(reader);
                long size = reader.ReadUInt32();
                long next = s.Position + size + (size & 1);
                if (id == "LIST" && size >= 4)
                {
                    reader.ReadUInt32();
                    if (FindMainHeader(reader, Math.Min(next, end)))
                    {
                        return true;
                    }
                }
                else if (id == "avih" && size >= 40 && s.Position + 40 <= s.Length)
                {
                    uint microSecPerFrame = reader.ReadUInt32();
                    reader.ReadBytes(12);
                    uint totalFrames = reader.ReadUInt32();
                    reader.ReadBytes(12);
                    videoWidth = reader.ReadInt32();
                    videoHeight = reader.ReadInt32();
                    frameSeconds = microSecPerFrame / 1000000.0;
                    duration = totalFrames * frameSeconds;
                    return true;
                }
                s.Position = next;
            }
            return false;
        }

        #endregion

        #region IMediaControl

        public int Run()
        {
            lock (sync)
            {
                if (state != State.Running)
                {
                    clock.Restart();
                    state = State.Running;
                    ScheduleEnd();
                }
            }
            return S_OK;
        }

        public int Pause()
        {
            lock (sync)
            {
                Hold(State.Paused);
            }
            return S_OK;
        }

        public int Stop()
        {
            lock (sync)
            {
                Hold(State.Stopped);
            }
            return S_OK;
        }

        #endregion

        #region Clock

        private double CurrentSeconds()
        {
            if (state != State.Running)
            {
                return position;
            }
            return Math.Min(duration, position + clock.Elapsed.TotalSeconds * rate);
        }

        /// <summary>
        /// Leaves the running state at the current position.
        /// </summary>
        private void Hold(State next)
        {
            position = CurrentSeconds();
            state = next;
            CancelEnd();
        }

        private void MoveTo(double seconds)
        {
            lock (sync)
            {
                position = Math.Max(0, Math.Min(duration, seconds));
                if (state == State.Running)
                {
                    clock.Restart();
                    ScheduleEnd();
                }
            }
        }

        private void ScheduleEnd()
        {
            CancelEnd();
            if (rate > 0)
            {
                double remaining = (duration - CurrentSeconds()) / rate;
                endTimer = new System.Threading.Timer(OnEndTimer, null,
                    (long)Math.Ceiling(Math.Max(0, remaining) * 1000), Timeout.Infinite);
            }
        }

        private void CancelEnd()
        {
            if (endTimer != null)
            {
                endTimer.Dispose();
                endTimer = null;
            }
        }

        /// <summary>
        /// At the end of a running clip, queues Complete and sends the notify message.
        /// </summary>
        private void OnEndTimer(object unused)
        {
            Control target;
            lock (sync)
            {
                if (state != State.Running)
                {
                    return;
                }
                if (CurrentSeconds() < duration)
                {
                    ScheduleEnd();
                    return;
                }
                CancelEnd();
                events.Enqueue(EventCode.Complete);
                target = notifyControl;
            }
            if (target != null && target.IsHandleCreated && !target.IsDisposed)
            {
                Message m = Message.Create(target.Handle, notifyMsg, IntPtr.Zero, notifyParam);
                MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
                target.BeginInvoke((MethodInvoker)delegate { wndProc.Invoke(target, new object[] { m }); });
            }
        }

        #endregion

        #region IMediaEventEx

        public int SetNotifyWindow(IntPtr hwnd, int msg, IntPtr instanceData)
        {
            lock (sync)
            {
                notifyControl = (hwnd == IntPtr.Zero) ? null : Control.FromHandle(hwnd);
                notifyMsg = msg;
                notifyParam = instanceData;
            }
            return S_OK;
        }

        public int GetEvent(out EventCode code, out IntPtr param1, out IntPtr param2, int timeout)
        {
            param1 = IntPtr.Zero;
            param2 = IntPtr.Zero;
            lock (sync)
            {
                if (events.Count == 0)
                {
                    code = 0;
                    return E_ABORT;
                }
                code = events.Dequeue();
            }
            return S_OK;
        }

        public int FreeEventParams(EventCode code, IntPtr param1, IntPtr param2)
        {
            return S_OK;
        }

        #endregion

        #region IMediaSeeking

        /// <summary>
        /// DirectShow rejects time formats the graph does not support. The stub accepts any GUID
        /// and treats every format except the frame format as 100 ns units.
        /// </summary>
        public int SetTimeFormat(Guid format)
        {
            seekUnit = (format == TimeFormatFrame) ? frameSeconds : MediaTimeUnit;
            return S_OK;
        }

        public int GetCapabilities(out AMSeekingSeekingCapabilities capabilities)
        {
            // The stub reports a fixed capability, whereas DirectShow reports what the graph's
            // filters can actually do.
            capabilities = AMSeekingSeekingCapabilities.CanSeekAbsolute;
            return S_OK;
        }

        public int GetPositions(out long current, out long stop)
        {
            lock (sync)
            {
                current = ToUnits(CurrentSeconds());
            }
            stop = ToUnits(duration);
            return S_OK;
        }

        /// <summary>
        /// DirectShow applies the stop position and its flags as well. The stub ignores both and
        /// only handles an absolute current position.
        /// </summary>
        public int SetPositions(DsLong current, AMSeekingSeekingFlags currentFlags, DsLong stop, AMSeekingSeekingFlags stopFlags)
        {
            if (current != null && (currentFlags & AMSeekingSeekingFlags.AbsolutePositioning) != 0)
            {
                MoveTo(current.Value * seekUnit);
            }
            return S_OK;
        }

        private long ToUnits(double seconds)
        {
            return (seekUnit > 0) ? (long)Math.Floor(seconds / seekUnit + 1e-9) : 0;
        }

        #endregion

        #region IMediaPosition

        public int get_Duration(out double length)
        {
            length = duration;
            return S_OK;
        }

        public int get_CurrentPosition(out double time)
        {
            lock (sync)
            {
                time = CurrentSeconds();
            }
            return S_OK;
        }

        public int put_CurrentPosition(double time)
        {
            MoveTo(time);
            return S_OK;
        }

        public int get_Rate(out double rate)
        {
            rate = this.rate;
            return S_OK;
        }

        public int put_Rate(double rate)
        {
            lock (sync)
            {
                position = CurrentSeconds();
                clock.Restart();
                this.rate = rate;
                if (state == State.Running)
                {
                    ScheduleEnd();
                }
            }
            return S_OK;
        }

        #endregion

        #region IVideoWindow, IBasicVideo, IBasicAudio, IVideoFrameStep

        public int put_Owner(IntPtr owner)
        {
            this.owner = owner;
            return S_OK;
        }

        public int put_WindowStyle(WindowStyle style)
        {
            windowStyle = style;
            return S_OK;
        }

        public int put_Visible(OABool visible)
        {
            this.visible = visible;
            return S_OK;
        }

        /// <summary>
        /// DirectShow moves and sizes the video window. The stub ignores left and top and only
        /// stores the size that get_Width and get_Height return.
        /// </summary>
        public int SetWindowPosition(int left, int top, int width, int height)
        {
            windowWidth = width;
            windowHeight = height;
            return S_OK;
        }

        public int get_Width(out int width)
        {
            width = windowWidth;
            return S_OK;
        }

        public int get_Height(out int height)
        {
            height = windowHeight;
            return S_OK;
        }

        public int GetVideoSize(out int width, out int height)
        {
            width = videoWidth;
            height = videoHeight;
            return S_OK;
        }

        public int get_Volume(out int volume)
        {
            volume = this.volume;
            return S_OK;
        }

        /// <summary>
        /// DirectShow accepts volumes from -10000 to 0 and returns an error outside that range. The
        /// stub stores any value.
        /// </summary>
        public int put_Volume(int volume)
        {
            this.volume = volume;
            return S_OK;
        }

        /// <summary>
        /// DirectShow returns S_FALSE or an error when the renderer cannot step frames. The stub
        /// always returns S_OK.
        /// </summary>
        public int CanStep(int multiple, object stepObject)
        {
            return S_OK;
        }

        #endregion
    }
}
