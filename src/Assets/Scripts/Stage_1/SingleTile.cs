using UnityEngine;

public class SingleTile : MonoBehaviour {

    private bool doFade;
    private SpriteRenderer _spre;

	// Use this for initialization
	private void Start ()
    {
        _spre = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	private void Update ()
    {
        if(doFade)
        {
            _spre.color = Color.Lerp(_spre.color, Color.clear, 1.5f * Time.deltaTime);
        }
	}

    /// <summary>
    /// The object is destroyed 2 s after this call. At 60 fps, the 1.5 * deltaTime ease still
    /// leaves about 5% of the alpha by then.
    /// </summary>
    public void StartFade()
    {
        doFade = true;
        Destroy(this.gameObject, 2);
    }
}
