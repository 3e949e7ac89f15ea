// Stand-in for Simple Waypoint System (SWS): paths of waypoints and a mover that follows them at
// a speed in units per second with an ease over the whole path, one event per waypoint invoked on
// reaching it, and the loop types. Runs on the engine stand-in's frame clock, in scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];
        public int GetWaypointCount() => waypoints.Length;
        internal virtual Vector3[] GetPathPoints() => waypoints.Select(w => w.position).ToArray();
    }

    public class BezierPathManager : PathManager
    {
        [NonSerialized] private Vector3[] points;
        /// <summary>Fixes the points of the path where its waypoints stand now.</summary>
        public void CalculatePath() => points = base.GetPathPoints();
        /// <summary>
        /// The path runs straight from one waypoint position to the next, whereas SWS's
        /// BezierPathManager curves the path through bezier control points.
        /// </summary>
        internal override Vector3[] GetPathPoints() => points ?? base.GetPathPoints();
    }

    public class splineMove : MonoBehaviour
    {
        public enum LoopType { none, loop, pingPong, random }

        public PathManager pathContainer;
        public float speed = 5f;
        public Ease easeType = Ease.Linear;
        public LoopType loopType = LoopType.none;
        public bool closeLoop;
        public List<UnityEvent> events = new List<UnityEvent>();

        [NonSerialized] private Vector3[] points;
        [NonSerialized] private float[] distances;
        [NonSerialized] private bool moving, reversed;
        [NonSerialized] private float elapsed;
        [NonSerialized] private int nextEvent, generation;

        float Total => distances[distances.Length - 1];
        float Duration => speed <= 0 ? float.PositiveInfinity : Total / speed;

        void SizeEvents()
        {
            int count = pathContainer.GetWaypointCount();
            while (events.Count < count) events.Add(new UnityEvent());
            while (events.Count > count) events.RemoveAt(events.Count - 1);
        }

        public void StartMove()
        {
            if (pathContainer == null) return;
            SizeEvents();
            List<Vector3> path = pathContainer.GetPathPoints().ToList();
            if (reversed) path.Reverse();
            if (loopType == LoopType.loop && closeLoop && path.Count > 1) path.Add(path[0]);
            points = path.ToArray();
            distances = new float[points.Length];
            for (int i = 1; i < points.Length; i++) distances[i] = distances[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            if (points.Length > 0) transform.position = points[0];
            elapsed = 0;
            nextEvent = 0;
            generation++;
            moving = points.Length > 0;
        }

        public void Stop() => moving = false;

        public void SetPath(PathManager newPath)
        {
            Stop();
            pathContainer = newPath;
            reversed = false;
            StartMove();
        }

        /// <summary>Keeps the share of the path already done and goes on at the new speed.</summary>
        public void ChangeSpeed(float value)
        {
            float share = moving && !float.IsInfinity(Duration) && Duration > 0 ? elapsed / Duration : 0;
            speed = value;
            if (moving && !float.IsInfinity(Duration)) elapsed = share * Duration;
        }

        void Update()
        {
            if (!moving) return;
            elapsed += Time.deltaTime;
            float share = Duration <= 0 ? 1 : Math.Min(1f, elapsed / Duration);
            float at = Easing.Evaluate(easeType, share) * Total;
            int i = 1;
            while (i < points.Length - 1 && distances[i] < at) i++;
            if (points.Length > 1)
            {
                float segment = distances[i] - distances[i - 1];
                transform.position = Vector3.Lerp(points[i - 1], points[i], segment <= 0 ? 1 : Mathf.Clamp((at - distances[i - 1]) / segment, 0, 1));
            }
            int run = generation, count = events.Count;
            while (nextEvent < points.Length && distances[nextEvent] <= at + 1e-4f)
            {
                int waypoint = nextEvent++ % Math.Max(1, count);
                if (reversed) waypoint = count - 1 - waypoint;
                if (waypoint < events.Count) events[waypoint].Invoke();
                if (run != generation || !moving) return;
            }
            if (share < 1) return;
            if (loopType == LoopType.none) { moving = false; return; }
            if (loopType == LoopType.pingPong) reversed = !reversed;
            // LoopType.random starts the same path again in the same order here, whereas SWS
            // visits the waypoints in random order.
            StartMove();
        }
    }
}
