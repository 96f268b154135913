/*
 * Keeps its object across scene loads and deactivates it on Start. In Update, it switches the
 * object on while Application.isLoadingLevel is true and off once that turns false.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
    private bool _isShowing = false;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        _isShowing = false;
    }

    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.isLoadingLevel)
        {
            // _isShowing lets SetActive run only when the loading state changes, not on every
            // frame.
            if (_isShowing)
            {
                return;
            }

            _isShowing = true;
            gameObject.SetActive(true);

        }
        else
        {
            if (!_isShowing)
            {
                return;
            }

            _isShowing = false;
            gameObject.SetActive(false);
		}
	}
}
