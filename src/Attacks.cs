using UnityEngine;

[System.Serializable]
public class Attacks
{
    // Prefab của màn chơi
    public GameObject Level;
}
