/*
 * Two small effects. FxButton scales a button like a damped spring driven by its press state:
 * Start waits for a scaling parent Tweener to leave zero scale, records reference values, then
 * FixedUpdate pulls a virtual depth pos toward the pushed state while pressed or springs it back
 * toward zero and maps that depth to a uniform scale. LightningRing spins, grows and fades its
 * object each frame and destroys it once alpha drops under 0.1.
 */
using System;
using System.Collections;
using UnityEngine;

namespace TELVOVIO.Engine.FX
{
    public class FxButton : MonoBehaviour
    {
        protected Vector3 newPosition;
        protected Vector3 refPosition;
        protected Vector3 newScale;
        protected Vector3 refScale;

        protected static Vector3 PUSH_STATE_POSITION = new Vector3(0f, 0f, -1f);

        protected Vector3 pos = Vector3.zero;
        protected Vector3 vitesse = Vector3.zero;

        protected bool bPress;

        public GameObject parent = null;

        public float elasticityForce = 0.1f;
        public float damp = 0.95f;
        public float positionRange = 32;
        public float rotationRange = 45;
        public float scaleRange = 0.5f;
        public GameObject target;

        protected Tweener parentTweener = null;
        private bool m_initialized = false;

        // Use this for initialization
        private IEnumerator Start()
        {
            if(parent != null)
            {
                parentTweener = parent.GetComponentInParent<Tweener>();
            }
            else
            {
                parentTweener = GetComponentInParent<Tweener>();
            }

            // Waits a frame at a time while a SCALE parent Tweener sits at exactly zero scale, so
            // reference values are read after it starts growing; FixedUpdate does nothing until
            // m_initialized is set.
            if(parentTweener != null && parentTweener.type == Tweener.TweenerType.SCALE)
            {
                while(parentTweener.transform.localScale == Vector3.zero)
                {
                    yield return null;
                }
            }

            // Starting at depth -1 makes the button begin enlarged and spring down to rest.
            pos.Set(0.0f, 0.0f, -1f);
            vitesse.Set(0.0f, 0.0f, 0.0f);
            newPosition = transform.localPosition;
            refPosition = transform.localPosition;
            newScale = transform.localScale;
            refScale = transform.localScale;

            // refScale always comes from this object's transform, even when another target is
            // assigned.
            if (!target)
            {
                target = gameObject;
            }

            m_initialized = true;
        }

        private void FixedUpdate()
        {
            if (!m_initialized)
                return;

            if (bPress)
            {
                // When the button is pressed, the position "pos" is forced to be interpolated with a reference position "PUSH_STATE_POSITION".
                pos = pos * 0.8f + PUSH_STATE_POSITION * 0.2f;
                // Each step moves pos a fifth of the way to (0,0,-1), so z goes 0, -0.2, -0.36,
                // -0.488; clearing the velocity makes a release spring back from rest.
                vitesse.Set(0f, 0f, 0f);
            }
            else
            {
                // If the button is not pressed, we are trying to have the position "pos" at coordinates (0f,0f,0f), related to the centre of object, like a spring restpoistion is.
                vitesse *= damp;
                // Velocity decays by damp, then is pulled toward zero by elasticityForce times the
                // offset; from z -1 with defaults it becomes 0.1, so pos.z moves to -0.9.
                vitesse += -pos * elasticityForce;
                // Truncating to two decimals turns any velocity under 0.01 into zero, letting the
                // spring settle exactly.
                vitesse.z = (float) (Math.Truncate(vitesse.z*100) / 100);

                pos += vitesse;
                pos.z = (float)(Math.Truncate(pos.z * 100) / 100);
            }

            // With scaleRange 0.5, z 0 gives 1.0 and z -1 gives 1.25, so pressing enlarges the
            // button by a quarter before refScale is applied.
            newScale.x = 1.0f + scaleRange*0.5f - scaleRange*(pos.z*0.5f + 0.5f);
            newScale.y = newScale.x;

            newScale.x *= refScale.x;
            newScale.y *= refScale.y;

            newScale.x = (float)(Math.Truncate(newScale.x * 100) / 100);
            newScale.y = (float)(Math.Truncate(newScale.y * 100) / 100);

            target.transform.localScale = newScale;
        }


        private void OnPress(bool b)
        {
            bPress = b;
        }

        /// <summary>
        /// Dragging out ends the pressed state, so the spring starts its return.
        /// </summary>
        private void OnDragOut(GameObject go)
        {
            bPress = false;
        }
        
    }

    public class LightningRing : MonoBehaviour
    {
        protected float delta;
        protected Transform trans;
        protected Vector3 rot;
        protected Vector3 scale;
        protected Renderer m_renderer;
        public float Speed = 5;
        public float ScaleDelta = 0.2f;
        public float ScaleDump = 0.9f;
        public float AlphaDump = 0.9f;

        protected float alpha = 1f;

        void Start()
        {
            trans = gameObject.GetComponent<Transform>();
            m_renderer = gameObject.GetComponent<Renderer>();
            scale = trans.localScale;
            rot = trans.localRotation.eulerAngles;
            delta = ScaleDelta;
            alpha = 1f;
        }

        void Update()
        {
            // Runs per rendered frame; with defaults the growth terms sum toward 0.2/(1-0.9) =
            // 2.0.
            rot.z += Speed;
            scale.x += delta;
            scale.y = scale.x;
            delta *= ScaleDump;
            trans.localRotation = Quaternion.Euler(rot);
            trans.localScale = scale;
            // Renderer.material gives this renderer its own material instance, so the fade does
            // not reach other objects sharing the material.
            m_renderer.material.SetFloat("_Alpha", alpha);
            alpha *= AlphaDump;

            // Alpha after n frames is 0.9^n, which first falls under 0.1 on the 22nd Update (about
            // 0.098).
            if (alpha < 0.1f)
            {
                Destroy(gameObject, 0);
            }
        }
    }
}
