/// <summary>
/// Inspector data; nothing reads it.
/// </summary>
[System.Serializable]
public class ClassWeapon {
}
