namespace JaldeLia.TestingAutomation.Queries
{
    /// <summary>
    /// One value a targeted query reads from each object it finds: a member of one of its components, on the object
    /// itself or on a child found by path, reported under a key (the member's name when none is given).
    /// </summary>
    public class ExtraDataRequest
    {
        public ExtraDataRequest(string componentName, string memberName, string childPath, string key)
        {
            ComponentName = componentName;
            MemberName = memberName;
            ChildPath = childPath;
            Key = string.IsNullOrEmpty(key) ? memberName : key;
        }

        public string ComponentName { get; private set; }
        public string MemberName { get; private set; }
        public string ChildPath { get; private set; }
        public string Key { get; private set; }
    }
}
