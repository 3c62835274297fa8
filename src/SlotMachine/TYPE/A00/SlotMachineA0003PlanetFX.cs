/*
 * Spawns sprite objects on a circle of radius createAreaSize around this transform at random
 * intervals. Each one is tweened outward along its radial direction to 1000 units and returned to
 * a pool when the tween completes. The spawn loop runs from OnEnable and stops in OnDisable.
 * CreatePlanetObject takes an entry from planetCache or builds a new one, adds it to planetList
 * and starts its LeanTween move, whose completion calls DestroyPlanetObject. That pushes the entry
 * back onto the cache and hides it. Each frame, Update drives scale, spin and colour of every
 * listed entry from how far it has moved in x.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SlotMachine;
using SlotMachine.Common;
using SlotMachine.TYPE.A00;

namespace SlotMachine.TYPE.A00
{
    public class SlotMachineA0003PlanetFX : MonoBehaviour
    {
        // Inspector variables & property start
        [SerializeField]
        private UIAtlas                planetAtlas;

        [SerializeField]
        private string[]               spriteList;

        /// <summary>
        /// Multiplies both the spawn interval and the tween duration, so 2 halves the spawn rate
        /// and doubles the travel time.
        /// </summary>
        [SerializeField]
        private float timeScale = 1f;

        [SerializeField]
        private float                  createIntervalMin = 1f;

        [SerializeField]
        private float                  createIntervalMax = 1f;

        [SerializeField]
        private float                  createAreaSize = 50f;

        /// <summary>
        /// The 0.1 lower bound keeps moveTime = 3 / speed finite, between 3 and 30 seconds before
        /// timeScale.
        /// </summary>
        [SerializeField]
        [Range(0.1f, 1f)]
        private float                  moveSpeedMin = 1f;

        [SerializeField]
        [Range(0.1f, 1f)]
        private float                  moveSpeedMax = 1f;

        [SerializeField]
        private LeanTweenType          tweenType = LeanTweenType.easeInQuad;
       
        /// <summary>
        /// A factor on the sprite's outer pixel size, not an absolute scale.
        /// </summary>
        [SerializeField]
        private float                  scaleFrom = 0.2f;

        [SerializeField]
        private float                  scaleTo = 1f;
       
        [SerializeField]
        private Color                  colorFrom = Color.white;

        [SerializeField]
        private Color                  colorTo = Color.white;
       
        [SerializeField]
        private float                  rotateSpeedMin = 1f;

        [SerializeField]
        private float                  rotateSpeedMax = 1f;

        /// <summary>
        /// Quadrant (0 to 3) of the previous spawn. It starts at 0, so the first spawn is never
        /// placed in quadrant 0.
        /// </summary>
        private int lastQuadrant;

        public enum ePivotType
        {
            LeftTop,
            Top,
            RightTop,
            Left,
            Center,
            Right,
            LeftBottom,
            Bottom,
            RightBottom,
            Max,
        }

        [SerializeField]
        private RotateDir              rotateDirection;
        // Inspector variables & property end

        private Coroutine createUpdate = null;
        private float lastUpdate;

        /// <summary>
        /// Hidden entries waiting for reuse. planetList holds only the entries currently in flight.
        /// </summary>
        private Stack<PlanetInfo> planetCache = new Stack<PlanetInfo>();
        private List<PlanetInfo> planetList = new List<PlanetInfo>();

        public UIAtlas PlanetAtlas
        {
            get
            {
                return planetAtlas;
            }
            set
            {
                planetAtlas = value;
            }
        }

        public string[] SpriteList
        {
            get
            {
                return spriteList;
            }
        }

        public class PlanetInfo
        {
            public GameObject gameObject;
            public UISprite sprite;
            public float moveFromX;
            public Vector3 moveTo = Vector3.zero;
            public Vector3 scaleFrom = Vector3.zero;
            public Vector3 scaleTo = Vector3.zero;
            public Color colorFrom = Color.white;
            public Color colorTo = Color.white;
            public float rotateTo = 0f;
        }

        private enum RotateDir
        {
            CW,
            CCW,
        }

        /// <summary>
        /// Sets LeanTween's tween capacity to 1000 before any planet tween starts.
        /// </summary>
        private void Awake()
        {
            LeanTween.init(1000);
        }

        private void Update()
        {
            bool changeColor = false;
            // Colour is refreshed at most about ten times a second, while scale and rotation
            // update every frame.
            if (Time.time - lastUpdate > 0.1f)
            {
                lastUpdate = Time.time;
                changeColor = true;
            }

            float time = 0;

            foreach (PlanetInfo planet in planetList)
            {
                // Progress is the share of the x distance covered. For example, moveFromX 30,
                // moveTo.x 600 and current x 315 give 0.5.
                time = (planet.gameObject.transform.localPosition.x - planet.moveFromX) / (planet.moveTo.x - planet.moveFromX);

                if (time > 1)
                    time = 1f;

                // Linear blend between the start and end scale captured at spawn, so the eased
                // tween position also shapes the growth.
                planet.gameObject.transform.localScale = planet.scaleFrom + (planet.scaleTo - planet.scaleFrom) * time;

                if (planet.rotateTo != 0f)
                    planet.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, planet.rotateTo * time);

                if (changeColor)
                {
                    // Colour runs three times faster than the path. It reaches its target at one
                    // third of the way and then stays there.
                    time = time * 3f;
                    if (time > 1)
                        time = 1f;

                    planet.sprite.color = colorFrom + (planet.colorTo - planet.colorFrom) * time;
                }
            }
        }

        private void OnEnable()
        {
            // Stops any running loop first, so re-enabling never leaves two spawn coroutines.
            OnDisable();
            createUpdate = StartCoroutine(CreatePlanetUpdate());
        }

        private void OnDisable()
        {
            if (createUpdate != null)
            {
                StopCoroutine(createUpdate);
                createUpdate = null;
            }
        }

        private IEnumerator CreatePlanetUpdate()
        {
            while (true)
            {
                CreatePlanetObject();
                // The wait is chosen again after every spawn. With min 1, max 2 and timeScale 1,
                // each gap is between 1 and 2 seconds.
                yield return new WaitForSeconds(Random.Range(createIntervalMin * timeScale, createIntervalMax * timeScale));
            }
        }

        /// <summary>
        /// Tween completion callback, which receives the PlanetInfo passed to setOnComplete. It
        /// makes the entry available again through planetCache.
        /// </summary>
        public void DestroyPlanetObject(object planetObject)
        {
            planetCache.Push(planetObject as PlanetInfo);
            bool find = planetList.Remove(planetObject as PlanetInfo);
            
            (planetObject as PlanetInfo).gameObject.SetActive( false );
        }

        private void CreatePlanetObject()
        {
            // Nothing spawns without an atlas or at least one sprite name, but the coroutine keeps
            // looping.
            if (planetAtlas == null)
                return;

            if (spriteList.Length < 1)
                return;

            PlanetInfo createPlanet = null;
            if(planetCache.Count == 0)
            {
                createPlanet = new PlanetInfo();
                createPlanet.gameObject = new GameObject();
                createPlanet.gameObject.transform.parent = this.transform;
                // The object name doubles as the sprite name and as the key for the atlas lookup
                // below.
                createPlanet.gameObject.name = spriteList[Random.Range(0, spriteList.Length)];
                createPlanet.sprite = createPlanet.gameObject.AddComponent<UISprite>();
                createPlanet.sprite.atlas = planetAtlas;
                createPlanet.sprite.spriteName = createPlanet.gameObject.name;
                createPlanet.sprite.color = colorFrom;

            }
            else
            {
                // Reused entries keep their object, parent and UISprite. Only the sprite name and
                // colour are picked again.
                createPlanet = planetCache.Pop();
                createPlanet.gameObject.name = spriteList[Random.Range(0, spriteList.Length)];
                createPlanet.sprite.spriteName = createPlanet.gameObject.name;
                createPlanet.sprite.color = colorFrom;
            }
            planetList.Add(createPlanet);
            
            UIAtlas.Sprite spriteInfo = planetAtlas.GetSprite(createPlanet.gameObject.name);

            int Quadrant = Random.Range(0, 4);
            // Runs at most once: a repeated quadrant is moved to the next one. For example, last 2
            // and rolled 2 give 3, so consecutive spawns never share a quadrant.
            while (Quadrant == lastQuadrant)
            {
                Quadrant = (lastQuadrant + 1) % 4;
            }
            lastQuadrant = Quadrant;

            // A random angle inside the chosen quadrant. Quadrant 3 gives 270 to 360 degrees.
            float angle = Random.Range(0f, 90f) + lastQuadrant * 90;

            createPlanet.gameObject.transform.localScale = new Vector3(scaleFrom * spriteInfo.outer.width, scaleFrom * spriteInfo.outer.height, 1f);
            createPlanet.gameObject.transform.rotation = Quaternion.identity;
            // Rotates the up vector about z. With angle 90 and size 50, the spawn point is (-50,
            // 0, 0).
            createPlanet.gameObject.transform.localPosition = Quaternion.Euler(0f, 0f, angle) * new Vector3(0f, createAreaSize, 0f);
            createPlanet.gameObject.transform.Rotate(new Vector3(0f, 0f, angle));

            createPlanet.gameObject.SetActive(true);

            Vector3 direction = createPlanet.gameObject.transform.localPosition;
            direction.Normalize();

            float speed = Random.Range(moveSpeedMin, moveSpeedMax);
            // Slower planets take longer. Speed 0.5 gives 6 seconds before timeScale.
            float moveTime = 3f / speed;

            createPlanet.moveFromX = createPlanet.gameObject.transform.localPosition.x;
            // The end point lies on the same ray as the start, 1000 units from the centre.
            createPlanet.moveTo = direction * 1000;
            createPlanet.scaleFrom = createPlanet.gameObject.transform.localScale;
            // The end size scales with speed squared, so speed 0.5 ends at a quarter of scaleTo
            // times the sprite size.
            createPlanet.scaleTo = new Vector3(speed * speed * scaleTo * spriteInfo.outer.width, speed * speed * scaleTo * spriteInfo.outer.height, 1f);
            createPlanet.colorFrom = colorFrom;
            createPlanet.colorTo = colorTo;
            // CCW gives a positive z spin and CW a negative one. Update applies rotateTo
            // multiplied by progress as the absolute z angle.
            createPlanet.rotateTo = 360f * (rotateDirection == RotateDir.CCW ? 1f : -1f) * Random.Range(rotateSpeedMin, rotateSpeedMax);
            // With spin enabled, the orientation from Rotate above is dropped so Update starts
            // from zero degrees. Without spin, the planet keeps facing along its spawn angle.
            if (createPlanet.rotateTo != 0f)
                createPlanet.gameObject.transform.rotation = Quaternion.identity;

            LTDescr descr = LeanTween.moveLocal(createPlanet.gameObject, createPlanet.moveTo, moveTime * timeScale).setEase(tweenType).setOnComplete( DestroyPlanetObject, createPlanet);
        }
    }
}
