using UnityEngine;


/// <summary>
/// Declares a matched Instantiate and Destroy pair, where Instantiate takes a prefab id, a position
/// and a rotation.
/// </summary>
public interface IPunPrefabPool
{
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    void Destroy(GameObject gameObject);
}
