/*
 * Scrolls a RawImage's texture each frame by shifting its UV offset by (_x, _y)/100 per second.
 */
using UnityEngine;

public class BGLooping : MonoBehaviour
{
    [SerializeField] UnityEngine.UI.RawImage _img;
    [SerializeField] float _x, _y; 

    // Update is called once per frame	
    void Update()
    {		
		_img.uvRect = new Rect(_img.uvRect.position + new Vector2(_x*0.01f,_y*0.01f) * Time.deltaTime, _img.uvRect.size);
	}
}
