/*
 * Declares a two-state enum whose members map explicitly to integers zero and one.
 */
using Lorvotro.BlackBox;
using System.Linq.Expressions;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace Lorvotro.BlackBox
{
    public enum Temperature
    {
        Temperature_No = 0,
        Temperature_Yes = 1
    }
}
