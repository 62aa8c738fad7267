namespace ProjectManipulatorLib
{
    /// <summary>
    /// A class that describes the project manipulator.
    /// </summary>
    public class ProjectManipulator
    {
         /// <summary>
        /// Initializes a new instance of the <see cref="ProjectManipulator" /> class.
        /// </summary>
        public ProjectManipulator()
        {
        }
    }
}
