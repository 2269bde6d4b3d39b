// Stand-in for the Unity engine: Camera, Renderer, SpriteRenderer and Animator (clip data, events).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A camera; only its projection values matter (nothing is drawn).</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float fieldOfView = 60;

        /// <summary>Screen width over height.</summary>
        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.live)
                {
                    Camera camera = c as Camera;
                    if (camera != null && !camera.destroyed && camera.isActiveAndEnabled && camera.gameObject.tagValue == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// A screen point (pixels; z = distance from the camera) to the world, as an orthographic
        /// camera sees it (camera rotation ignored).
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                eye.y + (position.y / Screen.height * 2 - 1) * orthographicSize, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(((position.x - eye.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width,
                ((position.y - eye.y) / orthographicSize + 1) / 2 * Screen.height, position.z - eye.z);
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public bool flipY;
        public Color color = Color.white;
    }

    /// <summary>What GetCurrentAnimatorStateInfo gives: the state's length and time/length.</summary>
    public struct AnimatorStateInfo
    {
        public float length;
        public float normalizedTime;
    }

    /// <summary>Plays the states of a controller's clip data and fires their animation events.</summary>
    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        public float speed = 1;
        [NonSerialized] AnimatorClip state;
        [NonSerialized] float stateTime;
        [NonSerialized] int plays;

        /// <summary>Setting a controller enters its default state.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                state = null;
                stateTime = 0;
            }
        }

        /// <summary>Starts the named state at time 0; an unknown state is logged and nothing changes.</summary>
        public void Play(string stateName)
        {
            AnimatorClip clip = controller == null ? null : controller.Find(stateName);
            if (clip == null)
            {
                Engine.Log.WriteLine("Warning: Animator.GotoState: State could not be found: " + stateName);
                return;
            }
            state = clip;
            stateTime = 0;
            plays++;
        }

        /// <summary>Stops the recorder's playback mode, which the stand-in does not have: does nothing.</summary>
        public void StopPlayback()
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            AnimatorClip clip = Current();
            if (clip != null && clip.length > 0)
            {
                info.length = clip.length;
                info.normalizedTime = stateTime / clip.length;
            }
            return info;
        }

        AnimatorClip Current()
        {
            if (state == null && controller != null)
            {
                state = controller.Find(controller.defaultState);
            }
            return state;
        }

        /// <summary>Moves the state's time on, firing the events passed (again on each loop).</summary>
        internal void Advance(float dt)
        {
            AnimatorClip clip = Current();
            if (clip == null || dt <= 0)
            {
                return;
            }
            float from = stateTime;
            float to = stateTime + dt;
            stateTime = to;
            if (clip.length <= 0)
            {
                return;
            }
            int play = plays;
            float start = clip.loop ? (float)Math.Floor(from / clip.length) * clip.length : 0;
            for (float cycle = start; cycle < to; cycle += clip.length)
            {
                foreach (AnimatorEvent e in clip.events)
                {
                    float t = cycle + e.time;
                    if (t >= from && t < to)
                    {
                        Fire(e.function, clip.name);
                        if (plays != play || destroyed)
                        {
                            return;
                        }
                    }
                }
                if (!clip.loop)
                {
                    break;
                }
            }
        }

        void Fire(string function, string clipName)
        {
            bool received = false;
            foreach (Component c in gameObject.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                MethodInfo m = mb == null || mb.destroyed ? null : Engine.FindMethod(mb.GetType(), function);
                if (m != null)
                {
                    received = true;
                    Engine.Call(mb, m, null);
                }
            }
            if (!received)
            {
                Debug.LogError("AnimationEvent '" + function + "' on animation '" + clipName + "' has no receiver! Are you missing a component?");
            }
        }
    }
}
