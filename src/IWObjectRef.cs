/*
 * Replaces whatever children this object has at load with one new instance of a serialized prefab.
 * The instance is parented here with an identity local transform.
 */
using UnityEngine;

public class IWObjectRef : MonoBehaviour
{
    [SerializeField]
    private Transform prefabRef;

    private Transform objectInstance;

    protected virtual void Awake()
    {
        // Destroy only takes effect at the end of the frame, so looping over the live child list
        // while destroying its entries works.
        foreach (Transform item in transform)
        {
            Destroy(item.gameObject);
        }
        objectInstance = Instantiate(prefabRef);
        objectInstance.SetParent(transform);
        objectInstance.localPosition = Vector3.zero;
        objectInstance.localRotation = Quaternion.identity;
        objectInstance.localScale = Vector3.one;
    }

    protected virtual void OnEnable()
    {

    }

    protected virtual void OnDisable()
    {
        
    }
}
