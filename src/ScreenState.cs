#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion

namespace QuabeNix
{
    /// <summary>
    /// Enum describes the screen transition state.
    /// </summary>
    public enum ScreenState
    {
        /// <summary>
        /// A screen moves from TransitionOn to Active, then TransitionOff, and ReadyToLeave once it
        /// may be removed.
        /// </summary>
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
        ReadyToLeave
    }
}
