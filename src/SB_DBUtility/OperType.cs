/*
 * Defines a fixed set of comparison operators, each pinned to an explicit integer code from 1 to
 * 14.
 */
namespace SB_DBUtility
{
    /// <summary>
    /// No member has the value zero, so default(OperType) matches none of the named operators.
    /// </summary>
    public enum OperType
    {
        Equals = 1,
        NotEquals = 2,
        Contains = 3,
        GreaterThan = 4,
        LessThan = 5,
        NotContains = 6,
        StartContains = 7,
        EndContains = 8,
        NotStartContains = 9,
        NotEndContains = 10,
        isNull = 11,
        isNotNull = 12,
        GreaterThanAndEquals = 13,
        LessThanAndEquals = 14
    }
}
