/*
 * Checks that Logs and Insert_Standard_ErrorLog reach log4net with the expected logger, level,
 * message and exception, by capturing events in one MemoryAppender.
 */
using System;
using System.Linq;
using Common;
using log4net.Appender;
using log4net.Core;
using Xunit;

namespace Tests
{
    public class LogsTests
    {
        private static readonly MemoryAppender Appender = new MemoryAppender();

        /// <summary>
        /// The static constructor configures log4net once for the class, so events from every test
        /// pile up in the same appender.
        /// </summary>
        static LogsTests()
        {
            log4net.Config.BasicConfigurator.Configure(Appender);
        }

        private static LoggingEvent Find(string logger, string message)
        {
            // Because events accumulate, the last match is taken; Equals copes with a null message
            // object.
            return Appender.GetEvents().Last(e => e.LoggerName == logger && Equals(e.MessageObject?.ToString(), message));
        }

        [Fact]
        public void ErrorsAndInfoReachLog4netWithLoggerMessageAndException()
        {
            var failure = new InvalidOperationException("boom");
            Logs.Error(typeof(LogsTests), "typed title", failure);
            Assert.Same(failure, Find(typeof(LogsTests).FullName, "typed title").ExceptionObject);

            // With a title only, the logger is named after the title itself.
            Logs.Error("named title", failure);
            Assert.Equal(Level.Error, Find("named title", "named title").Level);

            // The exception-only overload logs to ShopEntityErrorLog with the exception itself as
            // the message object.
            Logs.Error(failure);
            Assert.Same(failure, Appender.GetEvents().Last(e => e.LoggerName == "ShopEntityErrorLog").MessageObject);

            Logs.Info("business step");
            Assert.Null(Find("BusinessLogicLog", "business step").ExceptionObject);
            Logs.Info("business failure", failure);
            Assert.Same(failure, Find("BusinessLogicLog", "business failure").ExceptionObject);
        }

        [Fact]
        public void InsertStandardErrorLogNamesTheLoggerAndCarriesTheMessage()
        {
            // The page name is both logger and message, and the given text becomes the attached
            // exception's Message.
            Insert_Standard_ErrorLog.Insert("OrderPage", "付款失败");
            LoggingEvent logged = Find("OrderPage", "OrderPage");
            Assert.Equal(Level.Error, logged.Level);
            Assert.Equal("付款失败", logged.ExceptionObject.Message);
        }
    }
}
