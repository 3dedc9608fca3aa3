// Stand-in for the Unity engine (not Unity): scene objects, their components and transforms.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>`if (obj)` is true when obj is not null.</summary>
        public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null); }

        /// <summary>A copy of the object with copies of its components, at its world position.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copia = new GameObject(original.name + "(Clone)");
            copia.tag = original.tag;
            copia.layer = original.layer;
            copia.SetActive(original.activeSelf);
            copia.transform.localPosition = original.transform.position;
            copia.transform.localRotation = original.transform.rotation;
            copia.transform.localScale = original.transform.localScale;
            // Only this object's own components are copied and its children are left out, unlike
            // Unity, which clones the whole hierarchy.
            foreach (Component c in original.componentes)
            {
                if (!(c is Transform)) copia.Anexar(c.Copiar());
            }
            return copia;
        }
    }

    public sealed class GameObject : Object
    {
        /// <summary>Every object of the scene, in the order they were made.</summary>
        internal static readonly List<GameObject> todos = new List<GameObject>();
        internal readonly List<Component> componentes = new List<Component>();

        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            todos.Add(this);
            AddComponent<Transform>();
        }

        /// <summary>Active itself and under active parents: only such objects are updated and hit.</summary>
        internal bool ativoNaCena
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.ativoNaCena); }
        }

        /// <summary>
        /// Only the flag changes and no OnEnable or OnDisable runs, unlike Unity, which calls them
        /// on the object's enabled behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component, new()
        {
            T componente = new T();
            Anexar(componente);
            return componente;
        }

        internal void Anexar(Component componente)
        {
            componente.gameObject = this;
            if (componente is Transform novo)
            {
                // A RectTransform takes the place of the plain Transform.
                componentes.Remove(transform);
                transform = novo;
            }
            componentes.Add(componente);
            // Awake runs at once, even on an inactive object, and no OnEnable follows; Unity waits
            // until the object is active and calls OnEnable after Awake.
            if (componente is MonoBehaviour) PlayerLoop.Chamar(componente, "Awake");
        }

        public T GetComponent<T>()
        {
            foreach (Component c in componentes)
            {
                if (c is T encontrado) return encontrado;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            // Inactive objects are searched too, unlike Unity, whose GetComponentInChildren()
            // skips inactive objects.
            T encontrado = GetComponent<T>();
            if (encontrado != null) return encontrado;
            foreach (Transform filho in transform.filhos)
            {
                encontrado = filho.gameObject.GetComponentInChildren<T>();
                if (encontrado != null) return encontrado;
            }
            return default(T);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An unknown tag gives null here, whereas Unity throws when the tag is not defined.
            return todos.Find(o => o.ativoNaCena && o.CompareTag(tag));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }

        /// <summary>
        /// A shallow copy of every field, private ones too, whose references still point at the
        /// original's objects; Unity copies serialized fields and remaps references inside the
        /// cloned hierarchy.
        /// </summary>
        internal virtual Component Copiar() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now, and on from there in the frame loop.</summary>
        public void StartCoroutine(IEnumerator routine) { PlayerLoop.IniciarRotina(this, routine); }

        public void StopAllCoroutines() { PlayerLoop.PararRotinas(this); }
    }

    public class Transform : Component
    {
        private Transform pai;
        internal readonly List<Transform> filhos = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent { get { return pai; } }

        public Vector3 position
        {
            get { return pai ? pai.TransformPoint(localPosition) : localPosition; }
            set { localPosition = pai ? pai.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return pai ? pai.rotation * localRotation : localRotation; }
            set { localRotation = pai ? Quaternion.Inverse(pai.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        /// <summary>A point of this transform's space in world space.</summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
            return pai ? pai.TransformPoint(p) : p;
        }

        /// <summary>A world point in this transform's space.</summary>
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(localRotation) * ((pai ? pai.InverseTransformPoint(point) : point) - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        /// <summary>Moves under a new parent, keeping the world position and rotation.</summary>
        public void SetParent(Transform parent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            if (pai) pai.filhos.Remove(this);
            pai = parent;
            if (pai) pai.filhos.Add(this);
            position = p;
            // localScale is left unchanged, so the world scale is not kept, unlike Unity, which
            // also adjusts the local scale.
            rotation = r;
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) { position = position + rotation * translation; }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        /// <summary>Turns the forward axis towards the point, keeping the top towards world up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            float pitch = -Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
            rotation = Quaternion.Euler(pitch, yaw, 0f);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>An orthographic camera that looks along its forward axis.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Every camera is treated as orthographic, unlike Unity, where a new Camera is
        /// perspective.
        /// </summary>
        public float orthographicSize = 5f;
        /// <summary>
        /// This stub uses a fixed 4:3 aspect, whereas Unity derives the aspect from the camera's
        /// pixel size unless it is set.
        /// </summary>
        public float aspect = 4f / 3f;

        /// <summary>(0, 0) at the bottom left of the view, (1, 1) at the top right; z is the depth.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
        }
    }

    /// <summary>A line through points given in the line object's own space.</summary>
    public class LineRenderer : Component
    {
        private Vector3[] pontos = new Vector3[0];

        public float widthMultiplier = 1f;
        public Color startColor { get; private set; } = new Color(1f, 1f, 1f);
        public Color endColor { get; private set; } = new Color(1f, 1f, 1f);

        public int positionCount
        {
            get { return pontos.Length; }
            set { System.Array.Resize(ref pontos, value); }
        }

        public void SetPosition(int index, Vector3 position) { pontos[index] = position; }
        public Vector3 GetPosition(int index) { return pontos[index]; }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        internal override Component Copiar()
        {
            LineRenderer copia = (LineRenderer)base.Copiar();
            copia.pontos = (Vector3[])pontos.Clone();
            return copia;
        }
    }

    public abstract class Collider : Component
    {
        /// <summary>The world axis-aligned box around the collider.</summary>
        public abstract Bounds bounds { get; }

        /// <summary>Distance along the ray to where it enters the collider; a ray that starts inside meets nothing.</summary>
        internal abstract bool Atingir(Vector3 origem, Vector3 direcao, out float distancia);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 canto = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    Vector3 p = transform.TransformPoint(center + new Vector3(canto.x * size.x, canto.y * size.y, canto.z * size.z));
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
                return new Bounds((min + max) / 2f, max - min);
            }
        }

        internal override bool Atingir(Vector3 origem, Vector3 direcao, out float distancia)
        {
            // In the box's own space the ray keeps its parameter: point = o + t·d, t in world metres.
            Vector3 o = transform.InverseTransformPoint(origem) - center;
            Vector3 d = transform.InverseTransformPoint(origem + direcao) - center - o;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, meio = { size.x / 2f, size.y / 2f, size.z / 2f };
            float entrada = float.MinValue, saida = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ds[i]) < 1e-9f)
                {
                    if (Mathf.Abs(os[i]) > meio[i]) { distancia = 0f; return false; }
                    continue;
                }
                float t1 = (-meio[i] - os[i]) / ds[i], t2 = (meio[i] - os[i]) / ds[i];
                entrada = Mathf.Max(entrada, Mathf.Min(t1, t2));
                saida = Mathf.Min(saida, Mathf.Max(t1, t2));
            }
            distancia = entrada;
            return entrada > 0f && entrada <= saida;
        }
    }
}
