using System;
using System.Linq;
using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;
using Lornevia.Services;
using Xunit;

namespace Lornevia.FormsAndControls.Tests
{
    /// <summary>
    /// The status message list as a message viewer uses it: a MessageList of one type over the
    /// logger, its view models from the MessagePool.
    /// </summary>
    public class MessageListTests
    {
        private StatusMessageLogger logger = new StatusMessageLogger();
        private MessageList warnings = new MessageList();

        public MessageListTests()
        {
            Log(StatusMessageType.Error, "Transceiver lost");
            Log(StatusMessageType.Warning, "Low disk space");
            Log(StatusMessageType.Information, "Replay started");
            Log(StatusMessageType.Warning, "Sync port busy");
            // The messages are logged before Initialize, so the list starts from what the logger
            // already holds.
            this.warnings.Initialize(this.logger, StatusMessageType.Warning);
        }

        [Fact]
        public void AWarningListHoldsOnlyTheWarningsWithTheirTexts()
        {
            // Only the two warnings, in the order they were logged.
            Assert.Equal(new[] { "Low disk space", "Sync port busy" }, this.warnings.Select(message => message.Content));
            Assert.All(this.warnings, message => Assert.Equal(StatusMessageType.Warning, message.MessageType));
        }

        [Fact]
        public void ANewMessageOfItsTypeIsAddedAndOneOfAnotherTypeIsNot()
        {
            // The error reaches the logger but not this list.
            Log(StatusMessageType.Error, "Beamformer not connected");
            Log(StatusMessageType.Warning, "Ping rate reduced");

            Assert.Equal(3, this.warnings.Count);
            Assert.Equal("Ping rate reduced", this.warnings[2].Content);
        }

        [Fact]
        public void AcknowledgingThroughTheViewModelShowsAcked()
        {
            MessageViewModel first = this.warnings[0];
            Assert.False(first.Acked);

            first.Acknowledge(this.logger);

            Assert.True(first.Acked);
            Assert.False(this.warnings[1].Acked);
        }

        [Fact]
        public void ADeletedMessageLeavesAndItsViewModelComesBackCleanOnce()
        {
            MessageViewModel deleted = this.warnings[0];
            Assert.False(deleted.Acked);

            // Delete removes the message from the logger as well as from the list.
            deleted.Delete(this.logger);

            Assert.DoesNotContain(deleted, this.warnings);
            Assert.DoesNotContain(this.logger.GetMessages((uint)StatusMessageType.Warning), message => message.MessageText == "Low disk space");

            // This is acknowledged before it is logged, so a reused view model must take Acked
            // from the new message rather than keep its old false.
            StatusMessage acknowledged = new StatusMessage((int)StatusMessageType.Warning, "Sonar", "Already acknowledged", DateTime.Now);
            acknowledged.Acked = 1;
            this.logger.LogMessage(acknowledged);
            Log(StatusMessageType.Warning, "Another");

            // The freed view model is handed out for the next warning and refreshed from it. The
            // warning after that gets a different instance.
            Assert.Same(deleted, this.warnings[1]);
            Assert.True(this.warnings[1].Acked);
            Assert.Equal("Already acknowledged", this.warnings[1].Content);
            Assert.NotSame(this.warnings[1], this.warnings[2]);
        }

        [Fact]
        public void TerminateEmptiesTheListAndStopsFollowingTheLogger()
        {
            this.warnings.Terminate(this.logger);
            // A warning logged after Terminate no longer reaches the list.
            Log(StatusMessageType.Warning, "After terminate");

            Assert.Empty(this.warnings);
        }

        private void Log(StatusMessageType type, string text)
        {
            this.logger.LogMessage(new StatusMessage((int)type, "Sonar", text, DateTime.Now));
        }
    }
}
