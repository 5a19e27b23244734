/*
 * Turns known analytics events into FunnelEvent records and hands them to an
 * AccumulativeHttpSender. Send reads the elapsed timer once and matches the event's runtime type.
 * The matching case builds the record through a FunnelEventBuilder chain, which becomes a
 * FunnelEvent by implicit conversion when passed to SendEvent. Application-open events ask for
 * immediate delivery, and close-application events ask for immediate, synchronous delivery; all
 * others use the default flags. User, session and application identifiers are fixed for the life
 * of each sender instance. An unmatched type returns false and sends nothing.
 */
using System;
using Analytics.Common;
using Analytics.Events.Common;
using Analytics.Events.FVC;
using static Analytics.Events.FVC.SplitTests.OnboardingEvents;
using Analytics.Events.FVD;
using Analytics.Events.FVD.PremiumPack;
using Analytics.UserBehaviour;

namespace Analytics.Funnels
{
    public class FunnelEventSender : IAnalyticsSender
    {
        /// <summary>
        /// Transport that receives every built record together with its per-event delivery flags.
        /// </summary>
        private readonly AccumulativeHttpSender _accumulativeHttpSender;
        private readonly string _userId;
        private readonly string _sessionId;
        private readonly string _application;
        /// <summary>
        /// Supplies the milliseconds stamped on each record; it is read once per Send call.
        /// </summary>
        private readonly IElapsedTimer _elapsedTimer;

        public FunnelEventSender(AccumulativeHttpSender accumulativeHttpSender, string userId, string sessionId, string application, IElapsedTimer elapsedTimer)
        {
            _accumulativeHttpSender = accumulativeHttpSender;
            _userId = userId;
            _sessionId = sessionId;
            _application = application;
            _elapsedTimer = elapsedTimer;
        }

        /// <summary>
        /// Returns true whenever a case matched, even when that case decides not to send (see the
        /// link case). It returns false only from the default branch, telling the caller this
        /// sender does not handle the type.
        /// </summary>
        public bool Send(IEvent @event)
        {
            // Read before the switch, so each case gets the timestamp taken at dispatch rather
            // than after building its parameters.
            long elapsedMilliseconds = _elapsedTimer.GetElapsedMillis();

            // Type patterns are tested top to bottom and the first match wins. If an event class
            // derived from a type listed earlier, the earlier case would take it.
            switch (@event)
            {
                case RollExperimentEvent rollExperimentEvent:
                    // Passes the event's parameters through as they are. WithParameters without a
                    // version sets version 1.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Roll Experiment")
                        .WithParameters(rollExperimentEvent.Parameters)
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case ForcedExperimentEvent forcedExperimentEvent:
                    // Same shape as the roll case; only the name differs.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Forced Experiment")
                        .WithParameters(forcedExperimentEvent.Parameters)
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case ApplicationOpenedEvent applicationOpenedEvent:
                    // Uses the event's own ParametersVersion instead of the default 1, and sets
                    // sendRightNow so the open record is not held back with batched records. The
                    // order of the With calls does not matter, because each one sets separate
                    // fields.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                            .WithName("Open Application")
                            .WithElapsedTime(elapsedMilliseconds)
                            .WithParameters(applicationOpenedEvent.Parameters, applicationOpenedEvent.ParametersVersion),
                        sendRightNow: true);
                    break;
                case FvcStartSessionEvent fvcStartSessionEvent:
                    // Backdates the elapsed time to when the session event was created by
                    // subtracting its wall-clock age from the timer reading. For example, a timer
                    // at 10,000 ms and an event created 2,500 ms ago give 7,500 ms. An event older
                    // than the timer reading gives a negative value.
                    var elapsedMillisecondsSinceCreationDateTime = elapsedMilliseconds - (long)(DateTime.Now - fvcStartSessionEvent.CreationDateTime).TotalMilliseconds;  
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Start Session")
                        .WithParameters(fvcStartSessionEvent.Parameters)
                        .WithElapsedTime(elapsedMillisecondsSinceCreationDateTime));
                    break;
                case ShowMainWindowFirstTimeEvent showMainWindowFirstTimeEvent:
                    // No parameters are set, so Parameters stays null with version 1.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Show")
                        .WithLabel("Main window for the first time per session")
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case ClickConvertToButtonEvent clickConvertToButtonEvent:
                    // Parameters are anonymous objects. Their property names are part of what
                    // reaches the transport, so renaming one (FormatName here) changes the data
                    // sent.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Click")
                        .WithLabel("Convert to")
                        .WithParameters(new
                        {
                            FormatName = clickConvertToButtonEvent.Format
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case CloseApplicationEvent closeApplicationEvent:
                    // Asks the transport to deliver the close record at once and synchronously,
                    // not leave it in the accumulated batch.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                            .WithName("Close Application")
                            .WithElapsedTime(elapsedMilliseconds),
                        sendRightNow: true, sendSynchronously: true);
                    break;
                case ShowPackOfferEvent showPackOfferEvent:
                    // PackName gets the "Offer::" prefix here and "Click button::" in the
                    // payment-click case. Both cases share the PackName field but their values
                    // stay distinguishable.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Show offer")
                        .WithParameters(new
                        {
                            PackName = $"Offer::{showPackOfferEvent.PackName}"
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case ClickPaymentButtonEvent clickPaymentButtonEvent:
                    // Besides the prefixed pack name, the payment system and offer type are copied
                    // straight from the event.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Execute command")
                        .WithParameters(new
                        {
                            PackName = $"Click button::{clickPaymentButtonEvent.PackName}",
                            PaymentSystem = clickPaymentButtonEvent.PaymentSystem,
                            OfferType = clickPaymentButtonEvent.OfferType
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case ItemAddedSuccessEvent itemAddedSuccessEvent:
                    // The item's source becomes the label and its type becomes the File parameter,
                    // both through ToAnalyticsString.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Add item")
                        .WithLabel(itemAddedSuccessEvent.Source.ToAnalyticsString())
                        .WithParameters(new
                        {
                            File = itemAddedSuccessEvent.Type.ToAnalyticsString()
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case ItemAddedFailedEvent itemAddedFailedEvent:
                    // A failed add is reported as a Show of the error notification, not under the
                    // "Add item" name, with the same File parameter as a success.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Show")
                        .WithLabel("Add file error notification")
                        .WithParameters(new
                        {
                            File = itemAddedFailedEvent.Type.ToAnalyticsString()
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;

                // This case and the three after it differ only in name and label. Each sends just
                // the event's Format as FormatName.
                case FormatPropertiesWindowShownEvent formatPropertiesWindowShownEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Show")
                        .WithLabel("Format properties window")
                        .WithParameters(new
                        {
                            FormatName = formatPropertiesWindowShownEvent.Format
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case FormatPropertiesWindowClosedEvent formatPropertiesWindowClosedEvent:
                    // Closing the window is reported as a Click on its close button.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Click")
                        .WithLabel("Close button on format properties window")
                        .WithParameters(new
                        {
                            FormatName = formatPropertiesWindowClosedEvent.Format
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;

                case RemoveBrandingButtonOnFormatPropertiesWindowClickEvent removeBrandingButtonOnFormatPropertiesWindowClickEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Click")
                        .WithLabel("Remove branding button on format properties window")
                        .WithParameters(new
                        {
                            FormatName = removeBrandingButtonOnFormatPropertiesWindowClickEvent.Format
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case ConvertButtonOnFormatPropertiesWindowClickEvent convertButtonOnFormatPropertiesWindowClickEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Click")
                        .WithLabel("Convert button on format properties window")
                        .WithParameters(new
                        {
                            FormatName = convertButtonOnFormatPropertiesWindowClickEvent.Format
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;

                // The conversion-result actions (show in folder, play) use the same
                // FormatName-only shape.
                case ShowFileInFolderClickEvent showFileInFolderClickEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Click")
                        .WithLabel("Show file in folder button")
                        .WithParameters(new
                        {
                            FormatName = showFileInFolderClickEvent.Format
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case PlayConvertedFileClickEvent playConvertedFileClickEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Click")
                        .WithLabel("Play converted video button")
                        .WithParameters(new
                        {
                            FormatName = playConvertedFileClickEvent.Format
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;

                // The three remove-branding popup cases carry the format the popup was shown for,
                // and each has its own label for its button.
                case ClickRemoveBrandingOnRemoveBrandingPopupEvent clickRemoveBrandingOnRemoveBrandingPopupEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Click")
                        .WithLabel("Remove branding button on notification popup")
                        .WithParameters(new
                        {
                            FormatName = clickRemoveBrandingOnRemoveBrandingPopupEvent.Format
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case ClickContinueOnRemoveBrandingPopupEvent clickContinueOnRemoveBrandingPopupEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Click")
                        .WithLabel("Continue button on remove branding notification popup")
                        .WithParameters(new
                        {
                            FormatName = clickContinueOnRemoveBrandingPopupEvent.Format
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case CloseRemoveBrandingPopupEvent closeRemoveBrandingPopupEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Click")
                        .WithLabel("Close button on remove branding notification popup")
                        .WithParameters(new
                        {
                            FormatName = closeRemoveBrandingPopupEvent.Format
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case ClickRemoveBrandingOnHelpMenuItemEvent clickRemoveBrandingOnHelpMenuItemEvent:
                    // Unlike the popup cases, this menu click sends no parameters.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Click")
                        .WithLabel("Remove branding main menu button")
                        .WithElapsedTime(elapsedMilliseconds));
                    break;

                // PackName is fixed to "RemoveBranding". PaySystem, PayContext and From come from
                // the event's payment system type, offer type and origin.
                case RemoveBrandingtPaymentSystemClickEvent removeBrandingtPaymentSystemClickEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Click")
                        .WithLabel("Payment system")
                        .WithParameters(new
                        {
                            PaySystem = removeBrandingtPaymentSystemClickEvent.PaymentSystemType,
                            PackName = "RemoveBranding",
                            PayContext = removeBrandingtPaymentSystemClickEvent.OfferType,
                            From = removeBrandingtPaymentSystemClickEvent.From 
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;

                // Qualified with its nesting type so this case matches the onboarding
                // CloseWindowEvent.
                case Events.FVC.SplitTests.OnboardingEvents.CloseWindowEvent closeWindowEvent:
                    // Slide records which onboarding slide was current when the window was closed.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Click")
                        .WithLabel("Onboarding close")
                        .WithParameters(new
                        {
                            Slide = closeWindowEvent.CurrentSlideNumber
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                // Sent each time a slide is shown, with the slide number in the same Slide field
                // as the close case.
                case SlideShownEvent slideShownEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Show")
                        .WithLabel("Onboarding")
                        .WithParameters(new
                        {
                            Slide = slideShownEvent.CurrentSlideNumber
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                // Only the type matters here. The pack name is the fixed value "Premium", and
                // "RemoveBranding" in the next case.
                case FvdShowOfferEvent _:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Show")
                        .WithLabel("Purchase offer")
                        .WithParameters(new
                        {
                            PackName = "Premium"
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case FvdShowRemoveBrandingOfferEvent _:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Show")
                        .WithLabel("Purchase offer")
                        .WithParameters(new
                        {
                            PackName = "RemoveBranding"
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                // PaySystem takes the event's PaymentType and PayContext takes its PaySystem, with
                // PackName copied as is.
                case FvdClickPayOnPaymentButtonEvent fvdClickPayOnPaymentButtonEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Click")
                        .WithLabel("Payment system")
                        .WithParameters(new
                        {
                            PackName = fvdClickPayOnPaymentButtonEvent.PackName,
                            PaySystem = fvdClickPayOnPaymentButtonEvent.PaymentType,
                            PayContext = fvdClickPayOnPaymentButtonEvent.PaySystem
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                // Unlike the FVC start-session case, this elapsed time is not backdated by the
                // event's age.
                case FvdStartSessionEvent fvdStartSessionEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Start Session")
                        .WithParameters(fvdStartSessionEvent.Parameters)
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                // Same immediate, synchronous close delivery as the FVC close case.
                case FvdCloseApplicationEvent fvdCloseApplicationEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                            .WithName("Close Application")
                            .WithElapsedTime(elapsedMilliseconds),
                        sendRightNow: true, sendSynchronously: true);
                    break;
                case AddUrlToDownloadEvent addUrlToDownloadEvent:
                    // An event with no validity result is dropped without sending. Break still
                    // leads to returning true, so it counts as handled.
                    if (!addUrlToDownloadEvent.IsValidLink.HasValue)
                    {
                        break;
                    }

                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Add link")
                        .WithParameters(new
                        {
                            LinkIsValid = (addUrlToDownloadEvent.IsValidLink.Value ? 1 : 0),
                            Host = addUrlToDownloadEvent.Url,
                            Duration = addUrlToDownloadEvent.VideoCount,
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case StartDownloadEvent startDownloadEvent:
                    // The start and finish video download cases send the same four fields: format,
                    // size, duration and quality.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Start video download")
                        .WithParameters(new
                        {
                            Format = startDownloadEvent.Format,
                            Size = startDownloadEvent.Size,
                            Duration = startDownloadEvent.Duration,
                            VideoQuality = startDownloadEvent.VideoQuality,
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case FvdVideoDownloadEvent fvdVideoDownloadEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Video download")
                        .WithParameters(new
                        {
                            Format = fvdVideoDownloadEvent.Format,
                            Size = fvdVideoDownloadEvent.Size,
                            Duration = fvdVideoDownloadEvent.Duration,
                            VideoQuality = fvdVideoDownloadEvent.VideoQuality,
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case StartPlaylistDownloadEvent startPlaylistDownloadEvent:
                    // The playlist cases add PlaylistCount, taken from the event's CountVideo.
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Start playlist download")
                        .WithParameters(new
                        {
                            Format = startPlaylistDownloadEvent.Format,
                            Size = startPlaylistDownloadEvent.Size,
                            Duration = startPlaylistDownloadEvent.Duration,
                            VideoQuality = startPlaylistDownloadEvent.VideoQuality,
                            PlaylistCount = startPlaylistDownloadEvent.CountVideo 
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                case StopPlaylistDownloadEvent stopPlaylistDownloadEvent:
                    SendEvent(FunnelEventBuilder.Create(_userId, _sessionId, _application)
                        .WithName("Playlist download")
                        .WithParameters(new
                        {
                            Format = stopPlaylistDownloadEvent.Format,
                            Size = stopPlaylistDownloadEvent.Size,
                            Duration = stopPlaylistDownloadEvent.Duration,
                            VideoQuality = stopPlaylistDownloadEvent.VideoQuality,
                            PlaylistCount = stopPlaylistDownloadEvent.CountVideo
                        })
                        .WithElapsedTime(elapsedMilliseconds));
                    break;
                // The only path that reports an event as unhandled; nothing is sent.
                default:
                    return false;
            }
            
            return true;
        }

        /// <summary>
        /// The defaults give batched, non-synchronous delivery. Only the open and close cases
        /// override them.
        /// </summary>
        private void SendEvent(FunnelEvent @event, bool sendRightNow = false, bool sendSynchronously = false)
        {
            _accumulativeHttpSender.Send(@event, sendRightNow, sendSynchronously);
        }
    }
}
