// Stand-in for the HasKey extension the game calls on LitJson's JsonData (a helper of the SDK
// the game was built with): true when the JSON object holds the key, from LitJson's own lookup.
namespace LitJson
{
    public static class JsonDataExtensions
    {
        public static bool HasKey(this JsonData data, string key)
        {
            return data.ContainsKey(key);
        }
    }
}
