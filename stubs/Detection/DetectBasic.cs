// Stands in for the maker's detector (Detection.dll), which is not in this repository: the
// results and flags that its checks give.
namespace DetectBase
{
    public static class DetectBasic
    {
        public enum OSType
        {
            Unknown,
            LowBuild,
            LowMini,
            W10,
            MiniPreview,
            Preview,
            Compatible,
        }

        /// <summary>
        /// Zero or above counts as a match.
        /// </summary>
        public enum BIOSStatus
        {
            Fixed = -2,
            Obsoleted = -1,
            Good = 0,
            UpToDate = 1,
        }

        /// <summary>
        /// What the last checks found wrong; kept until InitFlag.
        /// </summary>
        public static class Flag
        {
            [System.Flags]
            public enum Status
            {
                None = 0,
                SpecErr = 1,
                CPUWrong = 2,
                CPUGenWrong = 4,
                GPUWrong = 8,
                GPUGenWrong = 16,
                ModelNotSupport = 32,
                RejectWithoutModelCheck = 64,
            }

            private static Status current;

            public static void InitFlag()
            {
                current = Status.None;
            }

            public static bool IsSet(Status status)
            {
                return (current & status) == status;
            }

            internal static void Set(Status status)
            {
                current |= status;
            }

            internal static void Clear(Status status)
            {
                current &= ~status;
            }
        }
    }
}
