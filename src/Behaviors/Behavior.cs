/*
 * Declares shared enums for comparison conditions, easing curves and rotation axes, plus an action
 * contract that runs asynchronously and reports a bool. Each is marked Preserve with AllMembers so
 * the linker keeps its members.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Behaviors
{
    [Preserve(AllMembers = true)]
    public enum ComparisonCondition
    {
        Equal,
        NotEqual,
        LessThan,
        LessThanOrEqual,
        GreaterThan,
        GreaterThanOrEqual
    }

    [Preserve(AllMembers = true)]
    public enum EasingFunction
    {
        BounceIn,
        BounceOut,
        CubicIn,
        CubicOut,
        CubicInOut,
        Linear,
        SinIn,
        SinOut,
        SinInOut,
        SpringIn,
        SpringOut
    }

    [Preserve(AllMembers = true)]
    public interface IAction
    {
        /// <summary>
        /// Both inputs are untyped, and the returned task completes with a bool.
        /// </summary>
        Task<bool> Execute(object sender, object parameter);
    }

    [Preserve(AllMembers = true)]
    public enum RotationAxis
    {
        X,
        Y,
        Z
    }
}
