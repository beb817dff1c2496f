using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
    public class FPSCounter : AdvancedUIMonoBehaviour
    {
        /// <summary>
        /// A static reference to this singleton component instance.
        /// </summary>
        public static FPSCounter Instance { get; private set; }
        /// <summary>
        /// Simple string to display the FPS.
        /// </summary>
        private Text label;
        /// <summary>
        /// The amount of time passed accumulated since last FPS calculation.
        /// </summary>
        private float accumulatedTime = 0;
        /// <summary>
        /// The amount of frames passed accumulated since last FPS calculation.
        /// </summary>
        private float accumulatedFrames = 0;
        /// <summary>
        /// The time.realtime since startup on the previous Update method.
        /// </summary>
        private float previousRealtimeSinceStartup = 0;
        /// <summary>
        /// The frequency at which the FPS is calculated.
        /// </summary>
        [SerializeField]
        private float fpsUpdateInterval = 0.5f;
        /// <summary>
        /// The format string to print the FPS - f2 means 2 decimal places.
        /// </summary>
        [SerializeField]
        private string format = "f2";
        /// <summary>
        /// The ratio below the targetFrameRate that the FPS has to drop for the color to change to koColor.
        /// </summary>
        [SerializeField]
        private float koFPSRatio = 0.9f;
        /// <summary>
        /// The color to display when the FPS is above the desired value.
        /// </summary>
        [SerializeField]
        private UnityEngine.Color okColor = UnityEngine.Color.green;
        /// <summary>
        /// The color to display when the FPS is below the desired value.
        /// </summary>
        [SerializeField]
        private UnityEngine.Color koColor = UnityEngine.Color.red;

        /// <summary>
        /// Awake method to grab the Text component.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            label = GetComponent<Text>();
        }
        
        /// <summary>
        /// Constructor that sets this component as the singleton instance.
        /// </summary>
        public FPSCounter()
        {
            Instance = this;
        }

        /// <summary>
        /// Counts from the frame this component is enabled in.
        /// </summary>
        private void OnEnable()
        {
            previousRealtimeSinceStartup = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Update method to update the FPS display.
        /// </summary>
        private void Update()
        {
            float realtimeSinceStartup = Time.realtimeSinceStartup;
            float deltaTime = realtimeSinceStartup - previousRealtimeSinceStartup;
            accumulatedTime += deltaTime;
            accumulatedFrames++;
            if (accumulatedTime >= fpsUpdateInterval)
            {
                float minValidFPS = UnityEngine.Application.targetFrameRate * koFPSRatio;
                float fps = accumulatedFrames / accumulatedTime;
                UnityEngine.Color fpsColor = (fps > minValidFPS) ? okColor : koColor;
                label.text = fps.ToString(format);
                label.color = fpsColor;

                accumulatedTime = 0;
                accumulatedFrames = 0;
            }
            previousRealtimeSinceStartup = realtimeSinceStartup;
        }
    }
}
