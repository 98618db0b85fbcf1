using System;

namespace VDM3Player
{
    /// <summary>
    /// Basic Event Handler
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">BasicEventArgs</param>
    public delegate void BasicEventHandler(object sender, BasicEventArgs e);

    /// <summary>
    /// Object Param Event Handler
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">ObjectPramEventArgs</param>
    public delegate void ObjectPramEventHandler(object sender, ObjectPramEventArgs e);

    /// <summary>
    /// Basic Event Args
    /// </summary>
    public class BasicEventArgs : EventArgs
    {
        public int EventIndex;
    }

    /// <summary>
    /// Object Param Event Args
    /// </summary>
    public class ObjectPramEventArgs : BasicEventArgs
    {
        public double Value1;
        public string Value2;
    }

    // Define the state of the Player
    enum PlayState : int
    {
        /// <summary>
        /// The values are implicit (Stopped = 0), so reordering the members changes their numbers.
        /// </summary>
        Stopped, Paused, Running, Init
    }
}
