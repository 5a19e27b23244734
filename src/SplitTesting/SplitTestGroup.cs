/*
 * Holds a split-test group name that is fixed at construction and returned by ToString; the tests
 * expect it inside event labels.
 */
namespace SplitTesting
{
    public class SplitTestGroup
    {
        public SplitTestGroup(string groupName)
        {
            GroupName = groupName;
        }

        public string GroupName { get; }

        public override string ToString()
        {
            return GroupName;
        }
    }
}
