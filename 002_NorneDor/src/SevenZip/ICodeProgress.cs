using System;

namespace SevenZip
{
    /// <summary>
    /// Callback progress interface
    /// </summary>
    public interface ICodeProgress
    {
        /// <summary>
        /// Callback progress function
        /// </summary>
        /// <param name="inSize">
        /// Processed input size. -1 means unknown value.
        /// </param>
        /// <param name="outSize">
        /// Processed output size. -1 means unknown value.
        /// </param>
        void SetProgress(Int64 inSize, Int64 outSize);
    };
}
