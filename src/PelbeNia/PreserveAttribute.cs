using System;

/// <summary>
/// [Preserve] for the linker, in the global namespace so that it is the one every file's [Preserve]
/// binds to (Behaviors, the converters and the view models alike).
/// </summary>
[AttributeUsage(AttributeTargets.All)]
public sealed class PreserveAttribute : Attribute
{
    public bool AllMembers;
    public bool Conditional;
}
