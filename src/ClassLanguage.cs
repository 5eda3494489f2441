/// <summary>
/// One language's texts: success at 0, failure at 1.
/// </summary>
[System.Serializable]
public class ClassLanguage {
	public string[] language;
}
