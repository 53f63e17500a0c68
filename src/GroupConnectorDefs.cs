/*
 * Fixed layout sizes for drawing rows and group connectors; only AndOrComboWidth can change.
 */
using System.Windows;

namespace EVVEREL.LogicSentenceControl
{
    internal class GroupConnectorDefs
    {
        public static int AndOrComboWidth = 70;
        public const int TopAndBottomMargin = 6;
        public const int ConnectorWidth = 10;
        public const int GridRowHeight = 28;

        public const int LeftMargin = 5;
        public const int RightMargin = 5;
    }
}
