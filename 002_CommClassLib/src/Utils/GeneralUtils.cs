/*
 * Provides event-argument classes that carry a vote, a result, a changed value pair or a single
 * value, plus static geometry helpers for System.Drawing points and rectangles. It also provides
 * SingleCaller, which collapses a burst of calls into one run of an action on a background thread.
 * Rotate(RectangleF) builds on MinX, MinY, MaxX and MaxY to box the turned corners. SingleCaller
 * shares its deadline and worker-thread field between callers and the worker, guarded by one lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.Utils
{
    #region Base
    /// <summary>
    /// Lets several handlers vote on a condition. Result starts true, and the setter accepts a
    /// change only while it is still true, so once any handler sets false it stays false, like a
    /// logical AND.
    /// </summary>
    public class ConditionArgs : EventArgs
    {
        private bool _Result;
        public bool Result
        {
            get { return _Result; }
            set
            {
                if (_Result != value && _Result)
                {
                    _Result = value;
                }
            }
        }

        public ConditionArgs()
        {
            _Result = true;
        }
    }

    public class ResultArgs : EventArgs
    {
        public ResultArgs(bool success)
        {
            Success = success;
        }
        public bool Success { get; set; }
        public object[] Data { get; set; }
    }

    /// <summary>
    /// Carries an old and a new value as public fields. The parameterless constructor leaves both
    /// at default(T).
    /// </summary>
    public class ChangedEventArgs<T> : EventArgs
    {
        public T Old, New;

        public ChangedEventArgs() { }

        public ChangedEventArgs(T o, T n)
        {
            Old = o;
            New = n;
        }
    }
    
    /// <summary>
    /// Adds a result flag that stays true unless the three-argument constructor sets it otherwise.
    /// </summary>
    public class ChangedResultEventArgs<T> : ChangedEventArgs<T>
    {
        public bool Result = true;

        public ChangedResultEventArgs() : base() { }

        public ChangedResultEventArgs(T o, T n, bool res) : base(o, n)
        {
            Result = res;
        }
    }
    
    public class ValueEventArgs<T> : EventArgs
    {
        public T Value;
        public ValueEventArgs(T o)
        {
            Value = o;
        }
    }
    #endregion
    #region Math

    public static class MathUtils
    {
        public static bool IsEven(int a)
        {
            return (a % 2) == 0;
        }

        public static double Radians(double deg)
        {
            double res = deg * (System.Math.PI / 180);
            return res;
        }

        public static double Degrees(double rad)
        {
            double res = rad * (180 / System.Math.PI);
            return res;
        }

        public static double GetDistance(PointF p1, PointF p2)
        {
            var x = p1.X - p2.X;
            var y = p1.Y - p2.Y;
            var res = System.Math.Sqrt(x * x + y * y);
            return res;
        }
        
        /// <summary>
        /// Takes the angle of the vector from p1 to p2 with Atan2, in radians from -π to π.
        /// Example: p1 (0,0) and p2 (0,1) give π/2.
        /// </summary>
        public static double GetAngleRad(PointF p1, PointF p2)
        {
            double y = p2.Y - p1.Y;
            double x = p2.X - p1.X;
            double res = System.Math.Atan2(y, x);
            return res;
        }

        public static double GetAngleDeg(PointF p1, PointF p2)
        {
            var res = MathUtils.Degrees(GetAngleRad(p1, p2));
            return res;
        }

        /// <summary>
        /// An empty sequence returns the start value float.MinValue unchanged, and MinX and MinY
        /// return float.MaxValue in the same case.
        /// </summary>
        public static float MaxX(IEnumerable<PointF> ps)
        {
            float s = float.MinValue;
            foreach (var p in ps)
            {
                if (s < p.X) s = p.X;
            }
            return s;
        }

        public static float MaxY(IEnumerable<PointF> ps)
        {
            float s = float.MinValue;
            foreach (var p in ps)
            {
                if (s < p.Y) s = p.Y;
            }
            return s;
        }

        public static float MinX(IEnumerable<PointF> ps)
        {
            float s = float.MaxValue;
            foreach (var p in ps)
            {
                if (s > p.X) s = p.X;
            }
            return s;
        }

        public static float MinY(IEnumerable<PointF> ps)
        {
            float s = float.MaxValue;
            foreach (var p in ps)
            {
                if (s > p.Y) s = p.Y;
            }
            return s;
        }

        /// <summary>
        /// The points are rotated about the pivot x0,y0.
        /// The array passed in is changed in place and then returned.
        /// </summary>
        public static PointF[] Rotate(PointF[] p, float a, float x0 = 0, float y0 = 0)
        {
            var m = new System.Drawing.Drawing2D.Matrix();
            m.RotateAt(a, new PointF(x0, y0));
            m.TransformPoints(p);
            return p;
        }

        /// <summary>
        /// Returns the axis-aligned box around the turned corners, not a turned rectangle, with the
        /// angle in degrees as Matrix.RotateAt takes it. Example: a 10×20 rectangle at 0,0 turned
        /// 90° about its center (5,10) gives X -5, Y 5, width 20 and height 10.
        /// </summary>
        public static RectangleF Rotate(RectangleF r, float a, float x0 = 0, float y0 = 0)
        {
            var p = new PointF[]
            {
                new PointF(r.Left, r.Top),
                new PointF(r.Right, r.Top),
                new PointF(r.Right, r.Bottom),
                new PointF(r.Left, r.Bottom),
            };
            var m = new System.Drawing.Drawing2D.Matrix();
            // This pivot is the rectangle center. It is then shifted by x0 and y0.
            m.RotateAt(a, new PointF(r.X + r.Width / 2 + x0, 
                                     r.Y + r.Height / 2 + y0));
            m.TransformPoints(p);

            RectangleF res;
            res = new RectangleF();
            res.X = MathUtils.MinX(p);
            res.Y = MathUtils.MinY(p);
            res.Width = MathUtils.MaxX(p) - res.X;
            res.Height = MathUtils.MaxY(p) - res.Y;
            return res;
        }
    }

    /// <summary>
    /// Debounces Call. Each call moves a shared deadline to 100 ms ahead, and a single worker
    /// thread waits for it to pass, then runs Method on that worker thread rather than on the
    /// caller's.
    /// </summary>
    public class SingleCaller
    {
        private System.Threading.Thread Thread = null;
        public Action Method;
        private DateTime ThreadTime;
        private readonly object Sync = new object();

        public SingleCaller(Action method)
        {
            Method = method;
        }

        public void Call()
        {
            lock (Sync)
            {
                // Calls less than 100 ms apart keep pushing the deadline, so the run waits until
                // they stop. Only a call that finds no worker starts one.
                ThreadTime = DateTime.Now.AddMilliseconds(100);
                if (Thread == null)
                {
                    Thread = new System.Threading.Thread(Thread_OnElapsed);
                    Thread.Start();
                }
            }
        }

        void Thread_OnElapsed()
        {
            bool again;
            do
            {
                // Polls in 100 ms steps, so the run comes between 100 and about 200 ms after the
                // last Call.
                while (DateTime.Now < ThreadTime)
                {
                    System.Threading.Thread.Sleep(100);
                }
                DateTime due;
                // Records the deadline before Method runs so it can be compared afterwards to
                // detect Calls made during the run.
                lock (Sync) { due = ThreadTime; }
                if (Method != null) Method();
                // Clearing the thread after Method runs lets the next Call start a new thread. A Call
                // made while Method is running causes another run after its deadline.
                lock (Sync)
                {
                    again = ThreadTime != due;
                    if (!again) Thread = null;
                }
            } while (again);
        }
    }
    #endregion
}
