/*
 * Three named tray section types in a plain enumeration.
 */
namespace HYSYSHelper
{
    public enum TraySectionType
    {
       MAIN,
       STRIPPER,
       RECTIFIER
    }
}
