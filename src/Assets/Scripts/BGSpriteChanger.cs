using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BGSpriteChanger : MonoBehaviour
{
    public Image im;
    public List<Sprite> bgSprites;
    int currentSpriteID;

    [SerializeField] float fps;

    float elapsedTime;

    // Start is called before the first frame update
    void Start()
    {
        elapsedTime = 0;
        currentSpriteID = 0;
    }

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;
        // fps is compared with elapsed seconds, so it acts as the time between swaps: 0.5 swaps
        // about twice a second.
        if (elapsedTime > fps)
        {
            // bgSprites must not be empty or the modulo divides by zero; the first swap shows
            // index 1.
            currentSpriteID = (currentSpriteID + 1) % bgSprites.Count;
            elapsedTime = 0;
            
            im.sprite = bgSprites[currentSpriteID];
        }
    }
}
