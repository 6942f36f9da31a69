// Stand-in for UnityEngine.QualitySettings: holds the chosen quality level (nothing is rendered).
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int _level;

        public static int GetQualityLevel() { return _level; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { _level = index; }
    }
}
