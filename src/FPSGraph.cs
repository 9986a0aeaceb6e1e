using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Updates a Text and Raw Image field indication the current FPS. Meant for debugging Gear
/// </summary>
public class FPSGraph : MonoBehaviour
{
    //Number options
    public int FramerateMax = 60;
    public int FramerateGood = 58;
    public int FramerateOk = 50;

    //main vars
    int frameLimit = 200;
    int counterRate = 8;
    int counterTextRate = 24;

    //Ui Elements
    public RawImage GraphImage;
    public Text Text;
    public Text Max;
    public Text High;
    public Text Med;
    public Text ExtraText;

    //Main vars
    int[] framesArr;

    //Time
    float time;

    //Truncated array
    int idx;

    int counter;
    int counterText;

    //Frame Rate
    int lastFramerate;

    //Percentages
    float goodFraction;
    float okFraction;

    //Texture
    Texture2D texture;

    void Start()
    {
        texture = new Texture2D(frameLimit, 100);
        GraphImage.texture = texture;
        Max.text = FramerateMax.ToString();
        High.text = FramerateGood.ToString();
        Med.text = FramerateOk.ToString();
        framesArr = new int[frameLimit];

        // Color thresholds as fractions of the maximum, e.g. 58/60 is about 0.967.
        goodFraction = (float)FramerateGood / FramerateMax;
        okFraction = (float)FramerateOk / FramerateMax;
    }


    void Update()
    {
        counterText++;
        time += Time.deltaTime;
        counter++;
        //Update every %counterRate% frames as to not tank performance
        if (counter == counterRate)
        {
            // Average rate over the last counterRate frames, rounded up, e.g. 8 frames in 0.14 s
            // gives 58.
            int val = Mathf.CeilToInt(counter / (time));
            framesArr[idx] = val;
            lastFramerate = val;

            counter = 0;
            time = 0;
            idx++;
            //Restart truncation
            if (idx >= frameLimit)
                idx = 0;
        }
        //Update every %counterTextRate% frames as to not tank performance
        if (counterText >= counterTextRate)
        {
            counterText = 0;
            Text.text = lastFramerate.ToString();

            //Draw texture
            int height = texture.height;
            for (int i = frameLimit - 1; i >= 0; i--)
            {
                //Get the proper index truncated
                int truncIdx = (i + idx + 1) % frameLimit;
				//translate val into a percentage
                float val = (float)framesArr[truncIdx] / FramerateMax;
                //draw on the spectrum of the bar
                for (int j = 0; j < height; j++)
                {
                    float p = (float)j / height;
                    //if w/in range draw color
                    if (p <= val)
                    {
                        // Colors the whole bar by its value, not by its height; values above the
                        // maximum fill the column.
                        if (val > goodFraction)
                            texture.SetPixel(i, j, Color.green);
                        else if (val > okFraction)
                            texture.SetPixel(i, j, Color.gray);
                        else
                            texture.SetPixel(i, j, Color.red);
                    }
                    else//if not clear color
                        texture.SetPixel(i, j, Color.clear);
                }
            }
            texture.Apply();


            //Extra text info about runtime
            string s = string.Empty;
            if (MainController.Platform == MainController.Platforms.GearVR)
            {
                s += "\nCPU: " + OVRPlugin.cpuLevel.ToString();
                s += "\nGPU: " + OVRPlugin.gpuLevel.ToString();
                s += "\nIPD: " + OVRPlugin.ipd.ToString();
                s += "\nBatTemp: " + OVRPlugin.batteryTemperature.ToString();
                s += "\nBatLvl: " + OVRPlugin.batteryLevel.ToString();
                s += "\nSDK: " + OVRPlugin.nativeSDKVersion.ToString();
                s += "\nVolume: " + OVRPlugin.systemVolume.ToString();
                s += "\nVSyncCount: " + OVRPlugin.vsyncCount.ToString();
                // Puts each comma-separated latency field on its own line.
                s += "\n" + OVRPlugin.latency.ToString().Replace(',', '\n');

            }

            ExtraText.text = s;

        }

    }
}
