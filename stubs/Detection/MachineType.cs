// Stands in for the maker's detector (Detection.dll), which is not in this repository: the kinds
// of machine a serial number belongs to.
namespace SNModelAnalyzer.MBasic
{
    public enum MachineType
    {
        Unknown,
        Official,
        Test,
        NPI,
        R_D,
        MFG_DU,
        MRB,
    }
}
