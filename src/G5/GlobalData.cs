/*
 * Static holders for the device pixel width and height, both starting at 0, and a scene-name
 * string that starts null; each property reads and writes its backing field with no checks.
 */
using UnityEngine;

namespace G5
{
    public class GlobalData
    {
        private static int _DIVICEHEIGHTPX = 0;

        public static int DIVICEHEIGHTPX
        {
            get { return _DIVICEHEIGHTPX; }
            set { _DIVICEHEIGHTPX = value; }
        }

        private static int _DIVICEWIDTHPX = 0;

        public static int DIVICEWIDTHPX
        {
            get { return _DIVICEWIDTHPX; }
            set { _DIVICEWIDTHPX = value; }
        }

        private static string _ScreneName;

        public static string ScreneName
        {
            get { return _ScreneName; }
            set { _ScreneName = value; }
        }
    }
}
