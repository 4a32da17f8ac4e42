/*
 * Exception type signalling that the update form could not be initialized, optionally wrapping the
 * underlying cause.
 */
using System;

namespace SmartUpdateClient
{
    /// <summary>
    /// 初始化UpdateForm控件异常
    /// </summary>
    public class UpdateFormInitException : Exception
    {
        public UpdateFormInitException() : base() { }
        public UpdateFormInitException(String message, Exception inner) : base(message, inner) { }
    }
}
