/*
 * Comparison operators, each tagged with a Description attribute holding its symbol, such as ">="
 * for GreaterThanOrEqualTo; the symbol can only be read by reflection on the enum field.
 */
namespace Ionic
{
    internal enum ComparisonOperator
    {
        [System.ComponentModel.Description(">")]
        GreaterThan,

        [System.ComponentModel.Description(">=")]
        GreaterThanOrEqualTo,

        [System.ComponentModel.Description("<")]
        LesserThan,

        [System.ComponentModel.Description("<=")]
        LesserThanOrEqualTo,

        [System.ComponentModel.Description("=")]
        EqualTo,

        [System.ComponentModel.Description("!=")]
        NotEqualTo
    }
}
