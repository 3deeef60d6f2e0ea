/*
 * Keeps one object per name across scene loads: a later copy with a matching name destroys itself,
 * and the kept one persists through DontDestroyOnLoad.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {




	void Start () {

        DontDestroy[] thumbs = FindObjectsOfType<DontDestroy>();

        for (int i = 0; i < thumbs.Length; i++)
        {
            if (thumbs[i].gameObject.name == gameObject.name && thumbs[i] != this)
            {
                Destroy(gameObject);
            }
        }

        DontDestroyOnLoad(transform.gameObject);

    }

}
