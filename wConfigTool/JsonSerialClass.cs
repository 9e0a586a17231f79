/*
 * Plain property-bag types describing a tree of form controls. ControlList.tpl holds the top-level
 * controls, and each control may carry options (LabelClass) and nested child controls. Each option
 * can hold its own child controls, so the tree can nest to any depth.
 */
using System.Collections.Generic;

namespace wConfigTool
{
    class JsonSerialClass
    {
    }
    public class LabelClass
    {
        public string label { get; set; }
        public string key { get; set; }
        public List<ControlClass> child { get; set; }
    }
    public class ValidClass
    {
        public string vtype { get; set; }
        /// <summary>
        /// Length limits are kept as strings, not numbers, so callers must parse them.
        /// </summary>
        public string maxLen { get; set; }
        public string minLen { get; set; }
        public string allowBank { get; set; }
    }
    public class ControlClass
    {
        public string type { get; set; }
        public string label { get; set; }
        public string index { get; set; }
        public List<LabelClass> options { get; set; }
        public ValidClass valid { get; set; }
        public List<ControlClass> child { get; set; }
    }
    public class ControlList
    {
        public List<ControlClass> tpl { get; set; }
    }

}
