/*
 * Adds timed pauses and a spawned drop to the ImageChange frame animation from the base class. It
 * waits firstTime, then runs base.Update each frame. On reaching the last frame of motionList, it
 * clones generateObject just below itself, rewinds to the first frame and waits finalTime before
 * animating again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageChangeCustom : ImageChange
{
    [SerializeField]
    private GameObject generateObject;
    [SerializeField]
    private float yHosei = 0.4f;
    [SerializeField]
    private float waitTime = 0.2f;
    [SerializeField]
    private float firstTime;
    [SerializeField]
    private float finalTime;

    private float finalWaitTimer;
    private float timer;

    void Start()
    {
        finalWaitTimer = firstTime;
    }

    protected override void Update()
    {
        finalWaitTimer -= Time.deltaTime;
        // While the wait is still running, base.Update is skipped, so the frame sequence stays
        // frozen.
        if (finalWaitTimer > 0)
        {
            return;
        }

        base.Update();

        if (count == 1 && 0 < finalWaitTimer)
        {
            finalWaitTimer = finalTime;
        }

        timer -= Time.deltaTime;
        // timer, reset to waitTime, also blocks a second drop until waitTime has passed.
        if (count == motionList.Count - 1 && timer < 0)
        {
            timer = waitTime;
            GenerateDrop();
            count = 0;
            image.sprite = motionList[count];
            finalWaitTimer = finalTime;
        }
    }

    void GenerateDrop()
    {
        GameObject generate = Instantiate(generateObject);

        generate.transform.SetParent(generateObject.transform.parent, true);

        generate.transform.localScale = new Vector3(1, 1, 1);

        // The drop spawns yHosei world units below this object and keeps the template's parent and
        // world position when parented.
        generate.transform.position = new Vector3(transform.position.x, transform.position.y - yHosei, transform.position.z);

        generate.gameObject.SetActive(true);
    }
}
