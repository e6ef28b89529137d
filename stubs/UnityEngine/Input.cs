// Stand-in for Unity's Input on a phone (one finger as mouse button 0, gyroscope, compass, accelerometer, location), SystemInfo, TextEditor and GUIUtility's clipboard; with the host-facing Finger and device setters. Written from the documented API.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Input
    {
        internal static Vector2 fingerPos;
        internal static bool held, down;
        static Quaternion attitudeNow = Quaternion.identity;

        public static Vector3 mousePosition => new Vector3(fingerPos.x, fingerPos.y, 0);
        public static bool GetMouseButtonDown(int button) => button == 0 && down;   // only in the frame the finger touched

        public static Gyroscope gyro { get; } = new Gyroscope();
        public static Compass compass { get; } = new Compass();
        public static LocationService location { get; } = new LocationService();
        // The phone is held still: the accelerometer feels gravity only (in g, device axes).
        public static Vector3 acceleration => GravityOnDevice();

        internal static Quaternion Attitude => attitudeNow;

        // Gravity (0, 0, -1) of the gyroscope's reference frame seen in the device's axes.
        internal static Vector3 GravityOnDevice() => Quaternion.Inverse(attitudeNow) * new Vector3(0, 0, -1);

        // Host: the phone's attitude, Euler angles in degrees (Quaternion.Euler(x, y, z)), as the gyroscope reports it.
        public static void SetTilt(float x, float y, float z) { attitudeNow = Quaternion.Euler(x, y, z); }
        // Host: the phone's GPS fix.
        public static void SetLocation(float longitude, float latitude) { location.Fix(longitude, latitude); }

        internal static void Clear()
        {
            fingerPos = Vector2.zero; held = down = false;
            attitudeNow = Quaternion.identity;
            gyro.enabled = false; compass.enabled = false; location.Clear();
        }
    }

    public class Gyroscope
    {
        internal Gyroscope() { }
        public bool enabled { get; set; }
        // A gyroscope that is not enabled reports nothing: identity and zero.
        public Quaternion attitude => enabled ? Input.Attitude : Quaternion.identity;
        public Vector3 gravity => enabled ? Input.GravityOnDevice() : Vector3.zero;
    }

    public class Compass
    {
        internal Compass() { }
        public bool enabled { get; set; }
    }

    public struct AccelerationEvent { }                // only declared by the project, never read

    public enum LocationServiceStatus { Stopped = 0, Initializing = 1, Running = 2 }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
    }

    // Start → Initializing; Running from the next frame on once the phone has a fix (the host's SetLocation).
    public class LocationService
    {
        bool hasFix;
        internal LocationService() { }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get; private set; }
        public void Start() { if (status != LocationServiceStatus.Running) status = LocationServiceStatus.Initializing; }
        public void Stop() { status = LocationServiceStatus.Stopped; }

        internal void Fix(float longitude, float latitude)
        {
            hasFix = true;
            lastData = new LocationInfo { longitude = longitude, latitude = latitude };
        }
        internal void Frame() { if (status == LocationServiceStatus.Initializing && hasFix) status = LocationServiceStatus.Running; }
        internal void Clear() { hasFix = false; status = LocationServiceStatus.Stopped; lastData = default; }
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope => true;   // the stand-in phone has one
    }

    public static class GUIUtility
    {
        // The phone's clipboard.
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class TextEditor
    {
        string m_Text = "";
        int cursor, select;
        public string text { get => m_Text; set { m_Text = value ?? ""; cursor = Math.Min(cursor, m_Text.Length); select = Math.Min(select, m_Text.Length); } }
        public bool hasSelection => cursor != select;
        public string SelectedText => m_Text.Substring(Math.Min(cursor, select), Math.Abs(cursor - select));
        public void OnFocus() { select = 0; cursor = m_Text.Length; }   // gaining focus selects the whole text
        public void Copy() { if (hasSelection) GUIUtility.systemCopyBuffer = SelectedText; }
    }

    // Host-facing: the one finger on the phone's screen. Each call is queued; every frame takes either the
    // queued moves up to the next press/lift, or one press/lift, so a Down and an Up are always seen in different frames.
    // It drives Input's mouse state and the event system's pointer events (EventSystems.PointerDispatch).
    public static class Finger
    {
        enum Kind { Down, Move, Up }
        static readonly Queue<(Kind kind, Vector2 pos)> pending = new Queue<(Kind, Vector2)>();
        static bool queuedDown;

        public static void Down(Vector2 screenPosition)
        {
            if (queuedDown) throw new InvalidOperationException("the finger is already down");
            queuedDown = true; pending.Enqueue((Kind.Down, screenPosition));
        }
        public static void Move(Vector2 screenPosition) => pending.Enqueue((Kind.Move, screenPosition));
        public static void Up()
        {
            if (!queuedDown) throw new InvalidOperationException("the finger is not down");
            queuedDown = false; pending.Enqueue((Kind.Up, default));
        }

        static void FrameStarted()
        {
            bool pressed = false, released = false;
            if (pending.Count > 0 && pending.Peek().kind == Kind.Move)
                while (pending.Count > 0 && pending.Peek().kind == Kind.Move) Input.fingerPos = pending.Dequeue().pos;
            else if (pending.Count > 0)
            {
                var (kind, pos) = pending.Dequeue();
                if (kind == Kind.Down) { Input.fingerPos = pos; Input.held = Input.down = pressed = true; }
                else { Input.held = false; released = true; }
            }
            if (Input.held || released) PointerDispatch.Process(Input.fingerPos, pressed, released);
            Input.location.Frame();
        }

        static void Clear() { pending.Clear(); queuedDown = false; }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            Host.FrameStarted += FrameStarted;
            Host.FrameEnded += () => { Input.down = false; };
            Host.Resetting += () => { Clear(); Input.Clear(); PointerDispatch.Clear(); GUIUtility.systemCopyBuffer = ""; };
        }
    }
}
