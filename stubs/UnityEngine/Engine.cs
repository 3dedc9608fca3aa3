// Stand-in for the Unity engine (not Unity): time, logging, the inspector attributes, physics
// raycasts and the frame loop that Unity itself runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Seconds since the last frame.</summary>
        public static float deltaTime { get; internal set; }

        /// <summary>Seconds since the start, as of this frame.</summary>
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>Yielded by a coroutine: it goes on once this many seconds of Time.time have passed.</summary>
    public class WaitForSeconds
    {
        internal readonly float segundos;

        public WaitForSeconds(float seconds) { segundos = seconds; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;

        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        /// <summary>The nearest collider of an active object on a layer in layerMask that the ray meets within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            direction.Normalize();
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (GameObject objeto in GameObject.todos)
            {
                if (!objeto.ativoNaCena || (layerMask & (1 << objeto.layer)) == 0) continue;
                foreach (Component c in objeto.componentes)
                {
                    if (c is Collider colisor && colisor.Atingir(origin, direction, out float d) && d <= maxDistance && d < hitInfo.distance)
                    {
                        hitInfo = new RaycastHit { collider = colisor, distance = d, point = origin + direction * d };
                    }
                }
            }
            return hitInfo.collider;
        }
    }

    /// <summary>
    /// The host's part: each call of Frame plays one frame. Awake runs when a behaviour is added, Start
    /// before its first Update, then Update on each enabled behaviour of an active object, then the
    /// coroutines that are due.
    /// </summary>
    public static class PlayerLoop
    {
        private class Rotina
        {
            public MonoBehaviour dono;
            public IEnumerator corpo;
            public int quadro;
            public float ate;
        }

        private static readonly HashSet<MonoBehaviour> iniciados = new HashSet<MonoBehaviour>();
        private static readonly List<Rotina> rotinas = new List<Rotina>();
        private static int quadro;

        public static void Frame(float deltaTime)
        {
            quadro++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> ativos = new List<MonoBehaviour>();
            foreach (GameObject objeto in GameObject.todos.ToArray())
            {
                if (!objeto.ativoNaCena) continue;
                foreach (Component c in objeto.componentes)
                {
                    if (c is MonoBehaviour b && b.enabled) ativos.Add(b);
                }
            }
            foreach (MonoBehaviour b in ativos)
            {
                if (iniciados.Add(b)) Chamar(b, "Start");
            }
            foreach (MonoBehaviour b in ativos)
            {
                if (b.enabled && b.gameObject.ativoNaCena) Chamar(b, "Update");
            }
            foreach (Rotina r in rotinas.ToArray())
            {
                if (rotinas.Contains(r) && r.dono.gameObject.ativoNaCena && quadro > r.quadro && Time.time >= r.ate) Avancar(r);
            }
        }

        /// <summary>Empties the world as when play mode stops: each behaviour's OnDestroy runs, then no
        /// objects, no routines, time back to 0.</summary>
        public static void Clear()
        {
            foreach (GameObject objeto in GameObject.todos.ToArray())
            {
                foreach (Component c in objeto.componentes.ToArray())
                {
                    if (c is MonoBehaviour) Chamar(c, "OnDestroy");
                }
            }
            GameObject.todos.Clear();
            iniciados.Clear();
            rotinas.Clear();
            quadro = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
        }

        /// <summary>Calls a message method such as Update, private or not, as Unity finds it by name.</summary>
        internal static void Chamar(Component componente, string metodo)
        {
            for (Type t = componente.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try
                {
                    m.Invoke(componente, null);
                }
                catch (TargetInvocationException e)
                {
                    // As in Unity, the exception is logged and the frame goes on.
                    Debug.LogError(e.InnerException);
                }
                return;
            }
        }

        internal static void IniciarRotina(MonoBehaviour dono, IEnumerator corpo)
        {
            Rotina r = new Rotina { dono = dono, corpo = corpo };
            rotinas.Add(r);
            Avancar(r);
        }

        internal static void PararRotinas(MonoBehaviour dono) { rotinas.RemoveAll(r => r.dono == dono); }

        private static void Avancar(Rotina r)
        {
            if (!r.corpo.MoveNext())
            {
                rotinas.Remove(r);
                return;
            }
            r.quadro = quadro;
            r.ate = r.corpo.Current is WaitForSeconds espera ? Time.time + espera.segundos : 0f;
        }
    }
}
