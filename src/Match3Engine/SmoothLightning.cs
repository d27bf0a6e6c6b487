/*
 * Poolable animated lightning line. Each frame it rotates itself toward end, lays out bend points
 * that ripple along a moving wave, and fades its colours in. FadeOut fades the colours to zero and
 * then despawns. Despawning goes through DespawnAction when a pool has set it, or destroys the
 * object. OnPoolExit restores the zero-alpha, unfaded state for reuse.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Match3Engine {
    public class SmoothLightning : MonoBehaviour, IUnityPoolable
    {
        //wave morph speed
        public float speed = 10f;

        //Line start point
        public Vector3 start = Vector3.zero;

        //Line end point
        public Vector3 end = Vector3.zero;

        //length of each line segment
        public float minLength = 2f;

        // speed to set up fade out
        public float fadeSpeed = 1f;

        //Our Linerenderer component
        private LineRenderer line;

        //Amount of line segments
        public int bend = 10;

        public float moveSpeed = 5f;

        //distance between start and end point
        private float distance = 0f;

        private bool destroing = false;

        //linecolors
        public Color startColor;
        public Color endColor;
        public AnimationCurve lineCurve;
        public AnimationCurve factorCurve;

        public Vector3[] bendPoint;
        public string sortingLayer;
        public int sortingOrder;

        private float angleZ;
        private Vector3 direction;
        public bool setColors;
        private float shift;

        #region IUnityPoolable

        public Action DespawnAction { get; set; }

        #endregion


        void Awake() {
            line = GetComponent<LineRenderer>();

            // The bend count is read only here, so it must be set before Awake.
            bendPoint = new Vector3[bend];

            line.positionCount = bend;
            line.SetPositions(bendPoint);

            //set up colors
            startColor.a = 0f;
            endColor.a = 0f;
            line.startColor = startColor;
            line.endColor = endColor;

            line.sortingLayerName = sortingLayer;
            line.sortingOrder = sortingOrder;

            // The line starts one unit long and eases toward the real length in Update.
            distance = 1f;
        }

        // Update is called once per frame
        void Update() {
            //Calculate direction vector and Z angle for right rotation
            direction = end - start;
            // Distance eases toward the true length at moveSpeed per second instead of jumping.
            distance = Mathf.Lerp(distance, direction.magnitude, Time.deltaTime * moveSpeed);
            // Points run along local Y, so subtracting 90 degrees aims local up at end. A
            // direction of (1,0) gives atan2 0 and then -90 degrees, which turns local up to point
            // right.
            angleZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;

            //Set Z rotation and lock Transform to Z axis
            Vector3 euler = transform.localEulerAngles;
            euler.z = angleZ;
            // The line is pinned to start and placed at z 100.
            transform.position = new Vector3(start.x, start.y, 100);
            transform.localEulerAngles = euler;

            //Lerping logic
            shift += Time.deltaTime * speed;
            // The shift stays within 0 to 1, so 1.3 becomes 0.3.
            if (shift > 1f)
                shift %= 1f;

            // Short lines get a smaller wave: distance 1 with minLength 2 halves the sideways
            // offset.
            float clampedDistance = Mathf.Clamp01(distance / minLength);
            for (int i = 0; i < bend; i++)
            {
                // The factor runs from 0 up to (bend-1)/bend, so with 10 points the last point
                // sits at 0.9 of the distance.
                float factor = (float)i / (float)bend;
                float wavePosition = shift + factor;
                wavePosition %= 1f;
            
                //Setting up bend points position
                bendPoint[i] = new Vector3(lineCurve.Evaluate(wavePosition) * clampedDistance * factorCurve.Evaluate(factor), factor * distance);
            }

            // The fade-in raises both alphas together at fadeSpeed per second, and it stops once a
            // fade-out has begun.
            if (startColor.a < 1f && !destroing)
            {
                startColor.a = endColor.a += Time.deltaTime * fadeSpeed;
                line.startColor = startColor;
                line.endColor = endColor;
            }

            //Apply points to LineRenderer
            line.SetPositions(bendPoint);
        }

        public void FadeOut()
        {
            StartCoroutine(this.FadeOutRoutine());
        }

        private IEnumerator FadeOutRoutine()
        {
            // The destroing flag keeps a second FadeOut call from running a parallel fade.
            if (this.destroing)
            {
                yield break;
            }

            this.destroing = true;

            // Alpha falls at fadeSpeed per second until it is 0.01 or less, then the line
            // despawns.
            while (this.startColor.a > 0.01f)
            {
                this.startColor.a = this.endColor.a -= Time.deltaTime * this.fadeSpeed;
                this.line.startColor = this.startColor;
                this.line.endColor = this.endColor;

                yield return null;
            }

            Despawn();
        }

        #region IPoolable

        public void OnPoolEnter()
        {
            // Entering the pool stops any fade still running, so it cannot despawn the line a
            // second time.
            StopAllCoroutines();
        }

        public void OnPoolExit()
        {
            destroing = false;

            startColor.a = 0;
            endColor.a = 0;
            line.startColor = startColor;
            line.endColor = endColor;
            distance = 1f;
        }

        public SmoothLightning Spawn(Transform parent, Vector3 start, Vector3 end) {
            // With worldPositionStays false the line attaches first, and then its world position
            // is set to start.
            transform.SetParent(parent, false);
            transform.position = start;
            this.start = start;
            this.end = end;
            return this;
        }

        GameObject IUnityPoolable.gameObject {
            get { return gameObject; }
        }

        public void Despawn() {
            if (DespawnAction != null) {
                DespawnAction();
            } else {
                Destroy(gameObject);
            }
        }

        #endregion

    }
}
