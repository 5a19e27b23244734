/*
 * Turns application analytics events into Google Analytics Measurement Protocol hits and posts
 * them over HTTP without waiting for the reply. Send matches each incoming event by type and
 * chooses a tracking ID, a category, an action and an optional label. It then passes them to
 * SendGoogleAnalyticsEvent, which builds the form content and starts a POST. Every POST still in
 * flight is kept in a list guarded by a lock, so HandleApplicationShutdown can wait for those
 * requests, post the events that were only registered for later, and wait again. A per-instance
 * set of keys stops wizard-session events from being reported more than once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Analytics.Events;
using Analytics.Events.FAC;
using Analytics.Events.FVC;
using static Analytics.Events.FVC.SplitTests.FvcInApp;
using static Analytics.Events.FVC.SplitTests.MegaPackButtonTimer;
using static Analytics.Events.FVC.SplitTests.OnboardingEvents;
using static Analytics.Events.FVC.SplitTests.PopularFormatsOfferwall;
using static Analytics.Events.FVC.SplitTests.PreselectedCrossSellItems;
using static Analytics.Events.FVC.SplitTests.SuperSpeedOneClick;
using static Analytics.Events.FVC.SplitTests.WeekAdvancedSubscription;
using Analytics.Events.FVD;
using Analytics.Events.FVD.AdvancedCrossSaleSplitTest;
using Analytics.Events.FVD.FvdRemoveBrandingAttentionPopup;
using Analytics.Events.FVD.PremiumPack;
using Analytics.Events.KingLevel;
using Analytics.Events.ProductUpdater;
using Toggling;

namespace Analytics.Google
{
    /// <summary>
    /// Send is the entry point while the application runs. HandleApplicationShutdown has to be
    /// called at exit for delayed events to be posted at all, because nothing else reads
    /// _delayedEvents. Both entry points share the running-request list and its lock.
    /// </summary>
    public class GoogleAnalyticsSender : IAnalyticsSender, IApplicationShutdownHandler
    {
        /// <summary>
        /// Session control value for a hit. Start and End are lowercased into "start" and "end"
        /// when the request is built. None means null is passed to the builder as the session
        /// value.
        /// </summary>
        private enum SessionControl
        {
            None,

            Start,

            End
        }

        /// <summary>
        /// Holds the fields of one hit before they become HTTP content. Everything except
        /// SessionControl is fixed by the constructor. CustomDimensions is a get-only list that
        /// callers fill through a collection initializer instead of assigning a new list.
        /// </summary>
        private class GoogleAnalyticsEventInfo
        {
            public string TrackingId { get; }

            public string Category { get; }

            public string Action { get; }

            public string Label { get; }

            /// <summary>
            /// A new empty list is created for each instance, so dimensions added for one hit never
            /// appear on another. The builder receives the values in list order.
            /// </summary>
            public IList<string> CustomDimensions { get; }

            /// <summary>
            /// Settable so an object initializer can mark a hit as a session start after
            /// construction, as SendApplicationLaunchEvent does.
            /// </summary>
            public SessionControl SessionControl { get; set; }

            /// <summary>
            /// label defaults to null. Most Send cases rely on this when they pass only an action.
            /// </summary>
            public GoogleAnalyticsEventInfo(string trackingId, string category, string action, string label = null)
            {
                TrackingId = trackingId;
                Category = category;
                Action = action;
                Label = label;
                CustomDimensions = new List<string>();

                // Ordinary hits default to None, so only callers that set it explicitly send a
                // session value.
                SessionControl = SessionControl.None;
            }
        }

        /// <summary>
        /// The single Measurement Protocol collection endpoint. Hits for every property are posted
        /// to this one URL, and the tracking ID in the body alone decides which property receives
        /// them.
        /// </summary>
        private const string GoogleAnalyticsApiUrl = "http://www.google-analytics.com/collect";

        /// <summary>
        /// Tracking IDs of the analytics properties. Send picks one for each event type, so moving
        /// a case to a different constant sends that event to a different property's reports.
        /// </summary>
        private const string GoldPackSalesPipelineTrackingId = "YOUR_GOLD_PACK_SALES_PIPELINE_TRACKING_ID";

        private const string SubtitlesPackTrackingId = "YOUR_SUBTITLES_PACK_TRACKING_ID";

        private const string FvcExperimentsTrackingId = "YOUR_FVC_EXPERIMENTS_TRACKING_ID";

        private const string FvcPackBannedKeysTrackingId = "YOUR_FVC_PACK_BANNED_KEYS_TRACKING_ID";

        private const string FvdPremiumPackTrackingId = "YOUR_FVD_PREMIUM_PACK_TRACKING_ID";

        private const string FvdExperimentsTrackingId = "YOUR_FVD_EXPERIMENTS_TRACKING_ID";

        private const string FvdStatTrackingId = "YOUR_FVD_STAT_TRACKING_ID";

        private const string ProductUpdaterTrackingId = "YOUR_PRODUCT_UPDATER_TRACKING_ID";

        private const string FacExperimentsTrackingId = "YOUR_FAC_EXPERIMENTS_TRACKING_ID";

        /// <summary>
        /// The category strings that follow are what appear in reports. Their values count, not the
        /// constant names: renaming a constant changes nothing in the data, but editing its text
        /// splits the event history across two categories.
        /// </summary>
        private const string Donate = "Donate";

        private const string NPS = "NPS";

        private const string CommonActivationWindow = "Common Activation Window";

        private const string MegaPack = "Mega Pack";

        private const string SpeedPack = "Speed Pack";

        private const string WebPack = "Web Pack";

        private const string SubtitlesPack = "Subtitles Pack";

        private const string LicenseServerStatusInaccessibility = "License Server Status Inaccessibility";

        private const string SalesPipeline = "Sales Pipeline";

        private const string CustomWatermark = "Custom Watermark";

        /// <summary>
        /// The constant's name and its value differ. The value, ReactivationKey, is what gets sent.
        /// </summary>
        private const string ReactivateKey = "ReactivationKey";

        private const string ParsingErrors = "ParsingErrors";

        private const string Download = "Download";

        private const string PremiumConversion = "Premium Conversion";

        private const string RemoveBranding = "Remove Branding";

        private const string RemoveBrandingPopup = "Popup Remove Branding";

        /// <summary>
        /// ToMp3 and ToMp3Giraffe differ only in letter case ("to MP3" versus "To MP3"), so they
        /// are separate categories. ToMp3 is used by the Mp3 pack price and popup events, and
        /// ToMp3Giraffe by the Giraffe Mp3 pack events.
        /// </summary>
        private const string ToMp3 = "to MP3";

        private const string SuperSale = "Super Sale";

        private const string ToMp3Giraffe = "To MP3";

        private const string PushOffer = "Push offer";

        private const string DDL = "DDL";

        /// <summary>
        /// Used for the gift tray popup actions, the success-activation popup and the first-start
        /// experiment variant, all under FvcExperimentsTrackingId.
        /// </summary>
        private const string Gift = "Gift_Web_Pack";

        private const string PacksBans = "FVC PacksBans";

        private const string Launch = "Launch";

        private const string InfinitePack = "Infinite Pack";

        private const string InAppAllPacksEnhanced = "InApp All Packs Enhanced";

        /// <summary>
        /// LaunchFreeVersion and DownloadFreeVersion replace Launch and Download when
        /// FreeFvdConfigToggle is enabled. SendApplicationLaunchEvent and
        /// SendMaxDownloadsCountEvent make that choice.
        /// </summary>
        private const string LaunchFreeVersion = "Launch_free";

        private const string DownloadFreeVersion = "Download_free";

        private const string FvdOnlineServiceAndSoft = "FVD online service and soft";

        private const string FvdAdvancedCrossSell = "AdvancedCrossSell";

        private const string FvcPayabilityRate = "Payability Rate";

        private const string ExperimentService = "Experiment Service";

        private const string FvdSubscription = "FVD_subscription";

        private const string DonationRb = "DonationRB";

        private const string Onboarding = "Onboarding";

        private const string FvdRemoveBrandingPopup = "FVD Remove Branding Popup";

        /// <summary>
        /// The experiment categories from here on are reported under FvcExperimentsTrackingId or
        /// FvdExperimentsTrackingId. Their labels mostly end with the split test group name, so
        /// results can be divided by group.
        /// </summary>
        private const string PreselectedCrossSellItems = "A/B_Preselected_Cross_Sell_Items";

        private const string NewOfferwall = "NewFormatOfferwall";

        private const string GiraffeTimer = "Giraffe Timer";

        private const string WeekAdvancedSubscription = "WeekAdvancedSubscription";

        private const string MegaPackButtonTimer = "MegaPackButtonTimer";

        private const string SuperSpeedOneClick = "Super Speed One Click";

        /// <summary>
        /// Tasks of POSTs that have started. Every access goes through _locker, because tasks are
        /// added from the thread that calls Send and removed from POST continuations that may run
        /// on other threads.
        /// </summary>
        private readonly List<Task> _runningRequests = new List<Task>();

        /// <summary>
        /// Keys of events already sent through SendGoogleAnalyticsEventOnce. Keys are never
        /// removed, so deduplication lasts for the life of this instance, and the set grows by one
        /// key for each distinct pair of event type and wizard session.
        /// </summary>
        private readonly HashSet<string> _eventHashes = new HashSet<string>();

        private readonly HttpClient _httpClient;

        /// <summary>
        /// Sent with every hit, so all events from this instance are attributed to the same client
        /// in every property.
        /// </summary>
        private readonly string _clientId;

        /// <summary>
        /// Guards _runningRequests. Monitor locks are re-entrant, and HandleApplicationShutdown
        /// depends on that: it holds this lock while SendDelayedEvents posts hits, and
        /// AddRunningRequest then takes the same lock again on the same thread.
        /// </summary>
        private readonly object _locker = new object();

        /// <summary>
        /// Events that Send registers instead of posting at once. Only SendDelayedEvents reads
        /// them, during shutdown, so an event registered after shutdown handling has run is never
        /// sent.
        /// </summary>
        private readonly IList<IDelayedEvent> _delayedEvents = new List<IDelayedEvent>();

        private readonly NumberFormatInfo _numberFormatInfo;

        /// <summary>
        /// The HttpClient is used as given and is never disposed here. The clientId is attached to
        /// every request this instance makes.
        /// </summary>
        public GoogleAnalyticsSender(HttpClient httpClient, string clientId)
        {
            _httpClient = httpClient;
            _clientId = clientId;

            _numberFormatInfo = new NumberFormatInfo
            {
                NumberDecimalSeparator = "."
            };
        }

        /// <summary>
        /// Gives pending work a bounded time to finish at exit. It waits up to 10 seconds for hits
        /// already in flight, posts the delayed events, and then waits up to 10 more seconds for
        /// those new hits. In the worst case the calling thread is blocked for about 20 seconds,
        /// plus the time taken to start the delayed POSTs.
        /// </summary>
        public void HandleApplicationShutdown()
        {
            // Any exception is swallowed so that analytics cannot interrupt shutdown. This
            // includes the AggregateException that WaitAll throws when a watched request faulted
            // or was cancelled. The first exception ends the method, and any steps after it do not
            // run.
            try
            {
                // Holding the lock across all three steps stops additions and removals from
                // changing the list while snapshots are taken. Continuations that try to remove
                // finished tasks block until the lock is released. This does not delay WaitAll,
                // because WaitAll watches the array copies, not the list.
                lock (_locker)
                {
                    // ToArray takes a snapshot, so tasks added after this point are not part of
                    // this wait. With a timeout, WaitAll returns false when the time runs out
                    // instead of throwing.
                    Task.WaitAll(_runningRequests.ToArray(), TimeSpan.FromSeconds(10));
                    // Runs between the two waits. Delayed hits start only after the earlier ones
                    // have had their chance to finish, and the second wait then covers the delayed
                    // hits.
                    SendDelayedEvents();
                    // A new snapshot is needed because SendDelayedEvents added its tasks after the
                    // first one was taken. Tasks from the first snapshot are still in the list,
                    // since their removals are blocked by the lock. Those that already finished
                    // make no difference to this wait.
                    Task.WaitAll(_runningRequests.ToArray(), TimeSpan.FromSeconds(10));
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Walks the registered events in the order they were registered and considers only those
        /// whose NeedToSend is true at this moment. Only MegaPackAdvertisingShow produces a hit.
        /// Any other delayed type passes the filter and then sends nothing. An instance registered
        /// twice appears twice in the list and is checked and sent twice.
        /// </summary>
        private void SendDelayedEvents()
        {
            foreach (var @event in _delayedEvents.Where(e => e.NeedToSend))
            {
                // For example, one MegaPackAdvertisingShow with NeedToSend true yields one Mega
                // Pack show_banner hit under GoldPackSalesPipelineTrackingId. With NeedToSend
                // false, nothing is sent for it.
                if (@event is MegaPackAdvertisingShow)
                {
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, MegaPack, "show_banner");
                }
            }
        }

        /// <summary>
        /// Stores the event so that NeedToSend is evaluated at shutdown, not at registration.
        /// Duplicates are kept, and this list is not guarded by _locker.
        /// </summary>
        private void RegisterForSend(IDelayedEvent @event)
        {
            _delayedEvents.Add(@event);
        }

        /// <summary>
        /// Maps one event to at most one hit. Returns true when the event's type has a case here
        /// and false otherwise, so callers can tell the event went unhandled. Cases are tried from
        /// top to bottom and the first match wins, so anything implementing IDelayedEvent is only
        /// registered and never reaches a later case. Sending is fire-and-forget, so true means the
        /// hit was started or deliberately skipped, not that it arrived. Exceptions from helpers,
        /// such as an unsupported App in the exit-offer cases, are not caught here.
        /// </summary>
        public bool Send(IEvent @event)
        {
            switch (@event)
            {
                // Delayed events are queued for SendDelayedEvents instead of being posted now, and
                // the method still returns true.
                case IDelayedEvent delayedEvent:
                    RegisterForSend(delayedEvent);
                    break;

                // The rate is converted with ToString and sent as the label. For example, a Rate
                // of 9 becomes the label "9".
                case FeedbackSentEvent feedback:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, NPS, "send_feedback", 
                        feedback.Rate.ToString());
                    break;

                // A discard pattern (_) matches on type alone. Events matched this way carry no
                // data that goes into the hit.
                case FeedbackBannerClosedEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, NPS, "close_banner");
                    break;

                case FeedbackBannerShownEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, NPS, "show_banner");
                    break;

                case ShareWithFriendsBannerShownEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, NPS, "show_share_banner");
                    break;

                // The label is the social network name exactly as the event carries it.
                case ShareWithFriendsSocialButtonClickEvent shareWithFriendsSocialButtonClickEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, NPS, "click_share",
                        shareWithFriendsSocialButtonClickEvent.SocialNetwork);
                    break;

                // The three Common Activation Window cases share one category and label each hit
                // with the application short name. Activations, window opens and closes can
                // therefore be compared per application.
                case LicenseKeyActivatedInCommonActivationWindowEvent keyActivatedEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, CommonActivationWindow, "activation",
                        keyActivatedEvent.ApplicationShortName);
                    break;

                case CommonActivationWindowClosedEvent commonActivationWindowClosedEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, CommonActivationWindow, "close_window",
                        commonActivationWindowClosedEvent.ApplicationShortName);
                    break;

                case ToolbarActivateKeyButtonClickedEvent toolbarActivateKeyButtonClickedEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, CommonActivationWindow, "show_window",
                        toolbarActivateKeyButtonClickedEvent.ApplicationShortName);
                    break;

                // Purchase-form shows go through SendGoogleAnalyticsEventOnce, keyed by event type
                // and wizard session. Opening the same form again in one wizard session reports
                // once, while the PayPal and card clicks below are reported on every click.
                case GiraffeGoldPackShowFormEvent goldPackShowFormEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(goldPackShowFormEvent), GoldPackSalesPipelineTrackingId, SalesPipeline,
                        "sale_gold", "show_gold_purchase_form_85%");
                    break;

                case GiraffeGoldPackPayPalClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, SalesPipeline, "sale_gold", "paypal_85%");
                    break;

                case GiraffeGoldPackFastSpringClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, SalesPipeline, "sale_gold", "card_85%");
                    break;

                // Uses the RemoveBranding category with the gold pack tracking ID. The two Giraffe
                // remove-branding click cases further down use the same pair.
                case GiraffeRemoveBrandingPackShowFormEvent removeBrandingPackShowFormEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(removeBrandingPackShowFormEvent),
                        GoldPackSalesPipelineTrackingId, RemoveBranding , "sale_remove_branding", "show_remove_purchase_form_85%");
                    break;

                // Subtitles pack events go to SubtitlesPackTrackingId instead of the gold pack
                // property, so their funnel sits in a separate set of reports.
                case GiraffeSubtitlesPackShowFormEvent subtitlesPackShowFormEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(subtitlesPackShowFormEvent),
                        SubtitlesPackTrackingId, SubtitlesPack, "sale_sub", "show_sub_purchase_form_85%");
                    break;

                case GiraffeSubtitlesPackPayPalClickEvent _:
                    SendGoogleAnalyticsEvent(SubtitlesPackTrackingId, SubtitlesPack, "sale_sub", "paypal_85%");
                    break;

                case GiraffeSubtitlesPackFastSpringClickEvent _:
                    SendGoogleAnalyticsEvent(SubtitlesPackTrackingId, SubtitlesPack, "sale_sub", "card_85%");
                    break;

                // Unlike the neighbouring Giraffe show-form cases, this one has no deduplication,
                // so every show produces a hit.
                case GiraffeSpeedPackShowFormEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, SpeedPack, "sale_speed_pack",
                        "show_speed_pack_purchase_form_45%");
                    break;

                // The payment system code from the event becomes the label, so one action covers
                // every payment system.
                case GiraffeSpeedPackSaleEvent giraffeSpeedPackSaleEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, SpeedPack, "sale_speed_pack",
                        giraffeSpeedPackSaleEvent.CodePaymentSystem);
                    break;

                // Web pack events use two sets of actions: show_purchase_form and pay_selected for
                // these events, and sale_web_pack for the Giraffe variants below. Both sets are
                // deduplicated per wizard session, payment clicks included.
                case WebPackShowOfferEvent webPackShowOfferEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(webPackShowOfferEvent), GoldPackSalesPipelineTrackingId, WebPack,
                        "show_purchase_form");
                    break;

                case GiraffeWebPackShowFormEvent webPackShowFormEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(webPackShowFormEvent),
                        GoldPackSalesPipelineTrackingId, WebPack, "sale_web_pack", "show_web_pack_purchase_form");
                    break;

                // Repeated PayPal clicks in one wizard session count once. A card click in the
                // same session has a different key, so it is still counted.
                case WebPackPayPalClickEvent webPackPayPalClickEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(webPackPayPalClickEvent), GoldPackSalesPipelineTrackingId, WebPack,
                        "pay_selected", "paypal");
                    break;

                case WebPackFastspringClickEvent webPackFastspringClickEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(webPackFastspringClickEvent), GoldPackSalesPipelineTrackingId, WebPack,
                        "pay_selected", "card");
                    break;

                case SuperSalePackShowOfferEvent superSalePackShowOfferEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(superSalePackShowOfferEvent), GoldPackSalesPipelineTrackingId, SuperSale,
                        "show_purchase_form");
                    break;

                // No deduplication here, and the label is the payment system the event reports.
                case SuperSalePaymentButtonClickEvent superSalePaymentButtonClickEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, SuperSale, "pay_selected",
                        superSalePaymentButtonClickEvent.PaymentSystem);
                    break;

                // Shares the WebPack category with WebPackPayPalClickEvent but uses the
                // sale_web_pack action, so the two flows stay apart in reports.
                case GiraffeWebPackPayPalClickEvent webPackPayPalClickEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(webPackPayPalClickEvent),
                        GoldPackSalesPipelineTrackingId, WebPack, "sale_web_pack", "paypal");
                    break;

                case GiraffeWebPackFastspringClickEvent webPackFastspringClickEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(webPackFastspringClickEvent),
                        GoldPackSalesPipelineTrackingId, WebPack, "sale_web_pack", "card");
                    break;

                case LicenseServerStatusInaccessibilityEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, LicenseServerStatusInaccessibility,
                        "host_server_changed_v2");
                    break;

                // The gold pack wizard cases differ only in their label, which records where the
                // wizard was opened from. Each is deduplicated per wizard session.
                case GoldPackShowWizardFromMenuEvent goldPackShowWizardFromMenuEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(goldPackShowWizardFromMenuEvent),
                        GoldPackSalesPipelineTrackingId, SalesPipeline, "show_gold_purchase_form", "2_prices_help");
                    break;

                case GoldPackShowWizardFromAdsEvent goldPackShowWizardFromAdsEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(goldPackShowWizardFromAdsEvent), GoldPackSalesPipelineTrackingId,
                        SalesPipeline, "show_gold_purchase_form", "2_prices_main_banner_install");
                    break;

                case GoldPackShowWizardFromDvdEvent goldShowWizardFromDvdEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(goldShowWizardFromDvdEvent), GoldPackSalesPipelineTrackingId,
                        SalesPipeline, "show_gold_purchase_form", "2_prices_DVD");
                    break;

                case GoldPackShowWizardFromConversionEvent goldPackShowWizardFromConversionEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(goldPackShowWizardFromConversionEvent),
                        GoldPackSalesPipelineTrackingId, SalesPipeline, "show_gold_purchase_form",
                        "2_prices_conversion");
                    break;

                // The plain wizard event sends no label. Only the missing label tells it apart
                // from the source-specific shows above.
                case GoldPackShowWizardEvent goldPackShowWizardEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(goldPackShowWizardEvent), GoldPackSalesPipelineTrackingId, SalesPipeline,
                        "show_gold_purchase_form");
                    break;

                // This show is counted under the CustomWatermark category instead of
                // SalesPipeline.
                case GoldPackShowWizardFromCustomWatermarkEvent goldPackShowWizardFromCustomWatermarkEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(goldPackShowWizardFromCustomWatermarkEvent),
                        GoldPackSalesPipelineTrackingId, CustomWatermark, "show_purchase_form");
                    break;

                case CustomWatermarkShowBannerEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, CustomWatermark, "show_banner");
                    break;

                // The category is chosen for each event by
                // GetCategoryForCustomWatermarkTaggedEvent, using the event's IsCustomWatermark
                // flag. The action encodes the price tier (gold_9 for one year, gold_19 for
                // unlimited) and the label the payment method. Price clicks are not deduplicated.
                case GoldPackFastSpringOneYearClickEvent goldPackFastSpringOneYearClickEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId,
                        GetCategoryForCustomWatermarkTaggedEvent(goldPackFastSpringOneYearClickEvent),
                        "gold_9_price_selected", "card");
                    break;

                case GoldPackFastSpringUnlimitedClickEvent goldPackFastSpringUnlimitedClickEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId,
                        GetCategoryForCustomWatermarkTaggedEvent(goldPackFastSpringUnlimitedClickEvent),
                        "gold_19_price_selected", "card");
                    break;

                case GoldPackPayPalOneYearClickEvent goldPackPayPalOneYearClickEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId,
                        GetCategoryForCustomWatermarkTaggedEvent(goldPackPayPalOneYearClickEvent),
                        "gold_9_price_selected", "paypal");
                    break;

                case GoldPackPayPalUnlimitedClickEvent goldPackPayPalUnlimitedClickEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId,
                        GetCategoryForCustomWatermarkTaggedEvent(goldPackPayPalUnlimitedClickEvent),
                        "gold_19_price_selected", "paypal");
                    break;

                // Subtitles wizard shows follow the same pattern as the gold pack ones. A source
                // label is added, and each show is deduplicated per type and wizard session.
                case SubtitlesPackShowWizardFromMenuEvent subtitlesPackShowWizardFromMenuEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(subtitlesPackShowWizardFromMenuEvent), SubtitlesPackTrackingId,
                        SubtitlesPack, "show_purchase_form", "2_prices_help");
                    break;

                case SubtitlesPackShowWizardFromAdsEvent subtitlesPackShowWizardFromAdsEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(subtitlesPackShowWizardFromAdsEvent), SubtitlesPackTrackingId,
                        SubtitlesPack, "show_purchase_form", "2_prices_install");
                    break;

                case SubtitlesPackShowWizardFromEditorEvent subtitlesPackShowWizardFromEditorEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(subtitlesPackShowWizardFromEditorEvent), SubtitlesPackTrackingId,
                        SubtitlesPack, "show_purchase_form", "2_prices_editor");
                    break;

                case SubtitlesPackShowWizardFromConversionEvent subtitlesPackShowWizardFromConversionEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(subtitlesPackShowWizardFromConversionEvent), SubtitlesPackTrackingId, SubtitlesPack,
                        "show_purchase_form", "2_prices_conversion");
                    break;

                case SubtitlesPackShowWizardFromMainWindowEvent subtitlesPackShowWizardFromMainWindowEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(subtitlesPackShowWizardFromMainWindowEvent), SubtitlesPackTrackingId, SubtitlesPack,
                        "show_purchase_form", "2_prices_main_window");
                    break;

                case SubtitlesPackShowWizardEvent subtitlesPackShowWizardEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(subtitlesPackShowWizardEvent), SubtitlesPackTrackingId, SubtitlesPack,
                        "show_purchase_form");
                    break;

                // Subtitles price clicks are not deduplicated. The action encodes the tier and the
                // label the payment method (card or paypal).
                case SubtitlesPackFastSpringOneYearClickEvent _:
                    SendGoogleAnalyticsEvent(SubtitlesPackTrackingId, SubtitlesPack, "subtitles_9_price_selected",
                        "card");
                    break;

                case SubtitlesPackFastSpringUnlimitedClickEvent _:
                    SendGoogleAnalyticsEvent(SubtitlesPackTrackingId, SubtitlesPack, "subtitles_19_price_selected",
                        "card");
                    break;

                case SubtitlesPackPayPalOneYearClickEvent _:
                    SendGoogleAnalyticsEvent(SubtitlesPackTrackingId, SubtitlesPack, "subtitles_9_price_selected",
                        "paypal");
                    break;

                case SubtitlesPackPayPalUnlimitedClickEvent _:
                    SendGoogleAnalyticsEvent(SubtitlesPackTrackingId, SubtitlesPack, "subtitles_19_price_selected",
                        "paypal");
                    break;

                // The three outcomes of key reactivation share one category and differ only in
                // their action.
                case ReactivateKeyShowEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, ReactivateKey, "show_button");
                    break;

                case ReactivateKeySuccessEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, ReactivateKey, "show_success");
                    break;

                case ReactivateKeyFailedEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, ReactivateKey, "show_fail");
                    break;

                // Parsing results go to the premium pack property. Only failures carry a label,
                // which is the URL that failed.
                case YoutubeParsingSucceedEvent _:
                    SendGoogleAnalyticsEvent(FvdPremiumPackTrackingId, ParsingErrors, "YoutubeParsingSucceed");
                    break;

                case YoutubeParsingFailedEvent youtubeParsingFailedEvent:
                    SendGoogleAnalyticsEvent(FvdPremiumPackTrackingId, ParsingErrors, "YoutubeParsingFailed",
                        youtubeParsingFailedEvent.ErrorUrl);
                    break;

                // Delegated because the category depends on a configuration toggle that is read at
                // send time.
                case MaxDownloadsCountAtSameTimeEvent maxDownloadsCountAtSameTimeEvent:
                    SendMaxDownloadsCountEvent(maxDownloadsCountAtSameTimeEvent.Count);
                    break;

                case ShowGiftPopupFromTrayEvent _:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, Gift, "show_tray_popup");
                    break;

                case RunFvcWithGiftEvent _:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, Gift, "click_tray_popup");
                    break;

                case CloseGiftPopupByCrossEvent _:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, Gift, "close_tray_popup");
                    break;

                // The category and action come straight from the event, so any product updater
                // event can be reported without a new case. No label is sent.
                case CustomProductUpdaterEvent customProductUpdaterEvent:
                    SendGoogleAnalyticsEvent(ProductUpdaterTrackingId, customProductUpdaterEvent.Category,
                        customProductUpdaterEvent.Action);
                    break;

                case ShowPushOfferEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, PushOffer, "show_offer");
                    break;

                case ClickOnPushOfferEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, PushOffer, "click_offer");
                    break;

                case CloseByCrossPushOfferEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, PushOffer, "close_offer");
                    break;

                // Each payment method that falls back to its default link is recorded as one
                // action, with the method as the label.
                case DefaultCardPaymentLinkGeneratedEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, DDL, "default_link", "card");
                    break;

                case DefaultPaypalPaymentLinkGeneratedEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, DDL, "default_link", "paypal");
                    break;

                case GiftPopupWindowShownEvent _:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, Gift, "show_success_activation");
                    break;

                // The experiment variant is sent as the action itself, not as a label, so each
                // variant shows up as its own action.
                case ExperimentGiftOnFirstStartEvent experimentGiftOnFirstStartEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId,
                        Gift, experimentGiftOnFirstStartEvent.Variant
                        );
                    break;

                // The label is the key value the event carries.
                case GetFreeKeyButtonPressedEvent getFreeKeyButtonPressedEvent:
                    SendGoogleAnalyticsEvent(FvcPackBannedKeysTrackingId,
                        PacksBans, "Get Free Key Button Pressed", getFreeKeyButtonPressedEvent.Key
                        );
                    break;

                // The launch hit also carries custom dimensions and starts a session, so it is
                // built by a dedicated method.
                case FvdApplicationLaunchEvent fvdApplicationLaunchEvent:
                    SendApplicationLaunchEvent(fvdApplicationLaunchEvent);
                    break;

                // FastSpring clicks use fixed actions, while the two PayPal cases below take their
                // action from the event. Both label the payment system with the short codes FS and
                // PP.
                case InfinitePackFastSpringOneYearClickEvent _:
                    SendGoogleAnalyticsEvent(FacExperimentsTrackingId, InfinitePack, "pay_selected_one_year", "FS");
                    break;

                case InfinitePackFastSpringUnlimitedClickEvent _:
                    SendGoogleAnalyticsEvent(FacExperimentsTrackingId, InfinitePack, "pay_selected_unlimited", "FS");
                    break;

                case InfinitePackPayPalOneYearClickEvent infinitePackPayPalOneYearClickEvent:
                    SendGoogleAnalyticsEvent(FacExperimentsTrackingId, InfinitePack, infinitePackPayPalOneYearClickEvent.Action,
                        "PP");
                    break;

                case InfinitePackPayPalUnlimitedClickEvent infinitePackPayPalUnlimitedClickEvent:
                    SendGoogleAnalyticsEvent(FacExperimentsTrackingId, InfinitePack, infinitePackPayPalUnlimitedClickEvent.Action,
                        "PP");
                    break;

                case InfinitePackShowBarrierEvent _:
                    SendGoogleAnalyticsEvent(FacExperimentsTrackingId, InfinitePack, "show_banner");
                    break;

                // Among the Infinite Pack cases, only the purchase-form show is deduplicated.
                case InfinitePackPurchaseFormShowEvent infinitePackPurchaseFormShowEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(infinitePackPurchaseFormShowEvent), FacExperimentsTrackingId,
                        InfinitePack, "show_purchase_form");
                    break;

                // All Mega Pack payment clicks and form shows are deduplicated per wizard session.
                // The action encodes the term and the label the method.
                case MegaPackPayPalOneYearClickEvent megaPackPayPalOneYearClickEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(megaPackPayPalOneYearClickEvent), GoldPackSalesPipelineTrackingId, MegaPack,
                        "pay_selected_one_year", "paypal");
                    break;

                case MegaPackPayPalUnlimitedClickEvent megaPackPayPalUnlimitedClickEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(megaPackPayPalUnlimitedClickEvent), GoldPackSalesPipelineTrackingId, MegaPack,
                        "pay_selected_unlimited", "paypal");
                    break;

                case MegaPackFastSpringOneYearClickEvent megaPackFastSpringOneYearClickEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(megaPackFastSpringOneYearClickEvent), GoldPackSalesPipelineTrackingId, MegaPack,
                        "pay_selected_one_year", "card");
                    break;

                case MegaPackFastSpringUnlimitedClickEvent megaPackFastSpringUnlimitedClickEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(megaPackFastSpringUnlimitedClickEvent), GoldPackSalesPipelineTrackingId, MegaPack,
                        "pay_selected_unlimited", "card");
                    break;

                case MegaPackShowWizardEvent megaPackShowWizardEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(megaPackShowWizardEvent), GoldPackSalesPipelineTrackingId, MegaPack,
                        "show_purchase_form");
                    break;

                // The source-specific Mega Pack shows add a label (help or main_window), while the
                // plain show above has none.
                case MegaPackShowWizardFromMenuEvent megaPackShowWizardFromMenuEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(megaPackShowWizardFromMenuEvent), GoldPackSalesPipelineTrackingId, MegaPack,
                        "show_purchase_form", "help");
                    break;

                case MegaPackShowWizardFromAdsEvent megaPackShowWizardFromAdsEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(megaPackShowWizardFromAdsEvent), GoldPackSalesPipelineTrackingId, MegaPack,
                        "show_purchase_form", "main_window");
                    break;

                // Actions here record which entry point opened the remove-branding wizard. Each is
                // deduplicated per wizard session.
                case RemoveBrandingPackShowWizardFromMenuEvent removeBrandingPackShowWizardFromMenuEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(removeBrandingPackShowWizardFromMenuEvent),
                        GoldPackSalesPipelineTrackingId, RemoveBranding, "clicked_help_remove_branding");
                    break;

                case RemoveBrandingPackShowWizardFromOutputProperties removeBrandingPackShowWizardFromOutputProperties:
                    SendGoogleAnalyticsEventOnce(GetEventKey(removeBrandingPackShowWizardFromOutputProperties), GoldPackSalesPipelineTrackingId,
                        RemoveBranding, "clicked_output_remove_branding");
                    break;

                case RemoveBrandingPackShowPurchaseFormEvent removeBrandingPackShowPurchaseFormEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(removeBrandingPackShowPurchaseFormEvent),
                        GoldPackSalesPipelineTrackingId, RemoveBranding, "show_purchase_form", "2_prices");
                    break;

                // Remove-branding price clicks use actions without a pack prefix
                // (9_price_selected, 19_price_selected) and are sent on every click.
                case RemoveBrandingFastSpringOneYearClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, RemoveBranding, "9_price_selected", "card");
                    break;

                case RemoveBrandingPayPalOneYearClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, RemoveBranding, "9_price_selected", "paypal");
                    break;

                case RemoveBrandingFastSpringUnlimitedClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, RemoveBranding, "19_price_selected", "card");
                    break;

                case RemoveBrandingPayPalUnlimitedClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, RemoveBranding, "19_price_selected",
                        "paypal");
                    break;

                // The Giraffe remove-branding clicks use the same _85% labels as the other Giraffe
                // packs.
                case GiraffeRemoveBrandingFastSpringClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, RemoveBranding, "sale_remove_branding",
                        "card_85%");
                    break;

                case GiraffeRemoveBrandingPayPalClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, RemoveBranding, "sale_remove_branding",
                        "paypal_85%");
                    break;

                // Mp3 price clicks encode the tier in the action and the method in the label, and
                // are not deduplicated.
                case Mp3PackFastSpringOneYearClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, ToMp3, "mp3_9_price_selected",
                        "card");
                    break;

                case Mp3PackFastSpringUnlimitedClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, ToMp3, "mp3_19_price_selected",
                        "card");
                    break;

                case Mp3PackPayPalOneYearClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, ToMp3, "mp3_9_price_selected",
                        "paypal");
                    break;

                case Mp3PackPayPalUnlimitedClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, ToMp3, "mp3_19_price_selected",
                        "paypal");
                    break;

                case GiraffeMp3PackShowFormEvent giraffeMp3PackShowFormEvent:
                    SendGoogleAnalyticsEventOnce(GetEventKey(giraffeMp3PackShowFormEvent),
                        GoldPackSalesPipelineTrackingId, ToMp3Giraffe, "sale_mp3", "show_mp3_purchase_form_85%");
                    break;

                case GiraffeMp3PackPayPalClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, ToMp3Giraffe, "sale_mp3", "paypal_85%");
                    break;

                case GiraffeMp3PackFastSpringClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, ToMp3Giraffe, "sale_mp3", "card_85%");
                    break;

                // The free web downloader lifecycle events share one category under
                // FvdExperimentsTrackingId.
                case FreeFvdForWebDownloaderApplicationLaunchEvent _:
                    SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, FvdOnlineServiceAndSoft, "soft_launch");
                    break;

                case FreeFvdForWebDownloaderApplicationCloseEvent _:
                    SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, FvdOnlineServiceAndSoft, "soft_close");
                    break;

                case FreeFvdForWebDownloaderDownloadCompleteEvent _:
                    SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, FvdOnlineServiceAndSoft, "video_download");
                    break;

                // Matched even when the toggle is off. In that case no hit is produced, yet Send
                // still returns true because this case handled the event.
                case PasteUrlEvent _:
                    if (Configuration.IsEnabled<FreeFvdForWebDownloaderConfigToggle>())
                    {
                        SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, FvdOnlineServiceAndSoft, "video_export");
                    }
                    break;

                // Exit-offer cases take both the category and the tracking ID from the event's
                // Application. App.Fvc goes to GoldPackSalesPipelineTrackingId and App.Fvd to
                // FvdPremiumPackTrackingId. Any other value makes GetExitOfferGaCategory throw
                // NotSupportedException out of Send before anything is posted.
                case ExitOfferOpened exitOfferOpenedEvent:
                    SendGoogleAnalyticsEventForExitOffer(exitOfferOpenedEvent.Application,
                        GetExitOfferGaCategory(exitOfferOpenedEvent.Application), "exit_popup_show");
                    break;

                case ExitOfferFastSpringUnlimitedClickEvent exitOfferFastSpringUnlimitedClickEvent:
                    SendGoogleAnalyticsEventForExitOffer(exitOfferFastSpringUnlimitedClickEvent.Application,
                        GetExitOfferGaCategory(exitOfferFastSpringUnlimitedClickEvent.Application), "exit_popup_clicked_card");
                    break;

                case ExitOfferPayPalUnlimitedClickEvent exitOfferPayPalUnlimitedClickEvent:
                    SendGoogleAnalyticsEventForExitOffer(exitOfferPayPalUnlimitedClickEvent.Application,
                        GetExitOfferGaCategory(exitOfferPayPalUnlimitedClickEvent.Application), "exit_popup_clicked_paypal");
                    break;

                case ExitOfferClosed exitOfferClosed:
                    SendGoogleAnalyticsEventForExitOffer(exitOfferClosed.Application,
                        GetExitOfferGaCategory(exitOfferClosed.Application), "exit_popup_closed");
                    break;

                // The label is the premium format from the event.
                case ShowPremiumConversionPurchaseFormEvent premiumConversionEvent:
                    SendGoogleAnalyticsEvent(FvdPremiumPackTrackingId, PremiumConversion, "show_purchase_form",
                        premiumConversionEvent.PremiumFormat);
                    break;

                // The warm-up time is turned into text with ToString, using the current culture's
                // formatting.
                case WarmupFinishedEvent warmupFinishedEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, InAppAllPacksEnhanced, "inapp_warmup_finished",
                        warmupFinishedEvent.LoadingTimeInSeconds.ToString());
                    break;

                // Only the major part of the version is sent. For example, version 11.0.9600.16384
                // gives the label "11".
                case InternetExplorerVersionEvent internetExplorerVersionEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, InAppAllPacksEnhanced, "internet_explorer_version",
                        internetExplorerVersionEvent.Version.Major.ToString());
                    break;

                case StartLoadingEvent startLoadingEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, InAppAllPacksEnhanced, "inapp_window_open_start",
                        startLoadingEvent.PackName);
                    break;

                // The label joins load time and pack name with an underscore. For example, 3 and
                // MegaPack give "3_MegaPack".
                case SuccessLoadingEvent successLoadingEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, InAppAllPacksEnhanced, "inapp_window_open_success",
                        $"{successLoadingEvent.LoadingTimeInSeconds}_{successLoadingEvent.PackName}");
                    break;

                case FailureLoadingEvent failureLoadingEvent:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, InAppAllPacksEnhanced, "inapp_window_open_fail",
                        failureLoadingEvent.PackName);
                    break;

                // The label joins a fixed prefix, then pack, payment system and payment type. For
                // example, Premium, PayPal and Year give fvd_pay_selected_Premium_PayPal_Year.
                case FvdClickPayOnPaymentButtonEvent fvdClickPayOnPaymentButtonEvent:
                    SendGoogleAnalyticsEvent(FvdPremiumPackTrackingId, FvdSubscription, "click",
                        $"fvd_pay_selected_{fvdClickPayOnPaymentButtonEvent.PackName}_{fvdClickPayOnPaymentButtonEvent.PaySystem}_{fvdClickPayOnPaymentButtonEvent.PaymentType}");
                    break;

                case FvdShowOfferEvent _:
                    SendGoogleAnalyticsEvent(FvdPremiumPackTrackingId, FvdSubscription, "show_purchase_form", "3_prices");
                    break;

                case FvdShowRemoveBrandingOfferEvent _:
                    SendGoogleAnalyticsEvent(FvdPremiumPackTrackingId, FvdSubscription, "show_purchase_form", "3_prices_remove_branding");
                    break;

                // The label is the pack name and the price joined by an underscore.
                case FvdShowDiscountOfferEvent fvdShowDiscountOfferEvent:
                    SendGoogleAnalyticsEvent(FvdPremiumPackTrackingId, FvdSubscription, "show_giraffe",
                        $"{fvdShowDiscountOfferEvent.PackName}_{fvdShowDiscountOfferEvent.Price}");
                    break;

                // The pack name appears in the action (sale_ followed by the pack) as well as in
                // the label, so each pack gets its own action.
                case FvdClickDiscountPayOnPaymentButtonEvent fvdClickDiscountPayOnPaymentButtonEvent:
                    SendGoogleAnalyticsEvent(FvdPremiumPackTrackingId, FvdSubscription,
                        $"sale_{fvdClickDiscountPayOnPaymentButtonEvent.PackName}",
                        $"fvd_pay_selected_{fvdClickDiscountPayOnPaymentButtonEvent.PackName}_{fvdClickDiscountPayOnPaymentButtonEvent.PaySystem}");
                    break;

                // The status enum's name, lowercased, becomes part of the action. Elapsed time is
                // cut down to whole seconds by the int cast. For example, a status named Success
                // after 12.8 seconds gives the action determination_success and the label 12.
                case PayabilityRateDeterminationEvent payabilityRateDeterminationEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, FvcPayabilityRate,
                        $"determination_{payabilityRateDeterminationEvent.Status.ToString().ToLowerInvariant()}",
                        ((int) payabilityRateDeterminationEvent.Elapsed.TotalSeconds).ToString());
                    break;

                case RemoteExperimentDeterminationEvent remoteExperimentDeterminationEvent:
                    // Elapsed time is truncated the same way, but the action is the status string
                    // exactly as the event supplies it, with no lowercasing.
                    SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, ExperimentService,
                        remoteExperimentDeterminationEvent.DeterminationStatus, ((int) remoteExperimentDeterminationEvent.TimerElapsed.TotalSeconds).ToString());
                    break;

                // The four remove-branding popup outcomes share the RemoveBrandingPopup category,
                // and their actions carry a ver2 marker.
                case ShowRemoveBrandingPopupEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, RemoveBrandingPopup, "popup_show_ver2");
                    break;

                case CloseRemoveBrandingPopupEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, RemoveBrandingPopup, "popup_ver2_closed");
                    break;

                case ClickRemoveBrandingOnRemoveBrandingPopupEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, RemoveBrandingPopup,
                        "popup_ver2_clicked_remove_branding");
                    break;

                case ClickContinueOnRemoveBrandingPopupEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, RemoveBrandingPopup,
                        "popup_ver2_clicked_continue");
                    break;

                // The Mp3 unblock popup events use the lowercase ToMp3 category, not ToMp3Giraffe.
                case UnblockMp3PopupShowEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, ToMp3, "show_mp3_popup");
                    break;

                case UnblockMp3PopupGetGoldPackClickEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, ToMp3, "clicked_get_gold_mp3_popup");
                    break;

                case UnblockMp3PopupCloseEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, ToMp3, "closed_mp3_popup");
                    break;

                case WebPackPopupShowEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, WebPack, "show_banner");
                    break;

                case RemoveBrandingOutputConvertClickedEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, RemoveBranding, "clicked_output_convert");
                    break;

                case RemoveBrandingOutputFormShownEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, RemoveBranding, "show_output_form");
                    break;

                // Banner shows and install clicks for the gold and subtitles packs each use their
                // own pack's tracking ID.
                case GoldPackBannerShowEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, SalesPipeline, "show_banner");
                    break;

                case GoldPackBannerInstallClickedEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, SalesPipeline, "clicked_install");
                    break;

                case SubtitlesPackBannerShowEvent _:
                    SendGoogleAnalyticsEvent(SubtitlesPackTrackingId, SubtitlesPack, "show_banner");
                    break;

                case SubtitlesPackBannerInstallClickedEvent _:
                    SendGoogleAnalyticsEvent(SubtitlesPackTrackingId, SubtitlesPack, "clicked_install");
                    break;

                case DonateClickedEvent _:
                    SendGoogleAnalyticsEvent(GoldPackSalesPipelineTrackingId, Donate, "donate_clicked");
                    break;

                // Written with full type names because several experiment types or namespaces,
                // some of them imported with using static, define members with the same short
                // names (FirstStartEvent, ShowOfferEvent, PaySelectedEvent). The short names would
                // be ambiguous.
                case Analytics.Events.FVC.SplitTests.PreselectedCrossSellItems.FirstStartEvent firstStartEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, PreselectedCrossSellItems, "open_fvc",
                        firstStartEvent.Group.GroupName);
                    break;

                case Analytics.Events.FVC.SplitTests.CharityPopupOnRemoveBranding.ShowOfferEvent charityPopupOnRemoveBrandingShowOfferEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, DonationRb, "show_offer",
                        charityPopupOnRemoveBrandingShowOfferEvent.Group.GroupName);
                    break;

                // The label is payment system, payment information and group name, joined in that
                // order.
                case Analytics.Events.FVC.SplitTests.CharityPopupOnRemoveBranding.PaySelectedEvent charityPopupOnRemoveBrandingPaySelectedEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, DonationRb, "pay_selected",
                        $"{charityPopupOnRemoveBrandingPaySelectedEvent.PaymentSystem}_{charityPopupOnRemoveBrandingPaySelectedEvent.PaymentInformation}_{charityPopupOnRemoveBrandingPaySelectedEvent.Group.GroupName}");
                    break;

                case Analytics.Events.FVC.SplitTests.CharityPopupOnRemoveBranding.ShowDiscountOfferEvent charityPopupOnRemoveBrandingShowDiscountOfferEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, DonationRb, "show_giraffe",
                        charityPopupOnRemoveBrandingShowDiscountOfferEvent.Group.GroupName);
                    break;

                case Analytics.Events.FVC.SplitTests.CharityPopupOnRemoveBranding.PaySelectedDiscountEvent charityPopupOnRemoveBrandingPaySelectedDiscountEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, DonationRb, "pay_selected_giraffe",
                        $"{charityPopupOnRemoveBrandingPaySelectedDiscountEvent.PaymentSystem}_{charityPopupOnRemoveBrandingPaySelectedDiscountEvent.Group.GroupName}");
                    break;

                case Analytics.Events.FVC.SplitTests.OnboardingEvents.FirstStartEvent onboardingFirstStartEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, Onboarding, "first_open_fvc",
                        onboardingFirstStartEvent.Group.GroupName);
                    break;

                // The current slide number is the label, so reports show on which slide the window
                // was closed.
                case Analytics.Events.FVC.SplitTests.OnboardingEvents.CloseWindowEvent closeOnboardingWindowEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, Onboarding, "close_onboarding",
                        closeOnboardingWindowEvent.CurrentSlideNumber.ToString());
                    break;

                case Analytics.Events.FVC.SplitTests.OnboardingEvents.SlideShownEvent onboardingSlideEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, Onboarding, "show_onboarding",
                        onboardingSlideEvent.CurrentSlideNumber.ToString());
                    break;

                case FvdFirstOpenEvent fvdFirstOpenEvent:
                    SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, FvdAdvancedCrossSell, "first_open_fvd",
                        fvdFirstOpenEvent.Group.GroupName);
                    break;

                // The braces give this case its own scope. That lets the locals splitTestGroup and
                // packName be declared again in the pay-selected case below without a name clash.
                case AdvancedCrossSaleSplitTestFvdShowOfferEvent fvdAdvancedCrossSellShowOfferEvent:
                {
                    var splitTestGroup = fvdAdvancedCrossSellShowOfferEvent.SplitTestGroup.GroupName;
                    var packName = fvdAdvancedCrossSellShowOfferEvent.PackName;

                    SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, FvdAdvancedCrossSell, "show_offer",
                        $"{packName}_{splitTestGroup}");
                    break;
                }

                // Interpolates the SplitTestGroup object itself, not its GroupName, so the label
                // holds that object's string form. The show-offer case above uses GroupName.
                case AdvancedCrossSaleSplitTestFvdShowDiscountOfferEvent
                    fvdAdvancedCrossSaleSplitTestFvdShowDiscountOfferEvent:
                    SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, FvdAdvancedCrossSell, "show_giraffe",
                        $"{fvdAdvancedCrossSaleSplitTestFvdShowDiscountOfferEvent.PackName}_{fvdAdvancedCrossSaleSplitTestFvdShowDiscountOfferEvent.SplitTestGroup}");
                    break;

                case AdvancedCrossSaleSplitTestFvdClickDiscountPayOnPaymentButtonEvent
                    fvdAdvancedCrossSaleSplitTestFvdClickDiscountPayOnPaymentButtonEvent:
                    SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, FvdAdvancedCrossSell, "pay_selected_giraffe",
                        $"{fvdAdvancedCrossSaleSplitTestFvdClickDiscountPayOnPaymentButtonEvent.PackName}_{fvdAdvancedCrossSaleSplitTestFvdClickDiscountPayOnPaymentButtonEvent.PaySystem}_{fvdAdvancedCrossSaleSplitTestFvdClickDiscountPayOnPaymentButtonEvent.SplitTestGroup}");
                    break;

                // The label order here is payment type, payment system, pack, then group, for
                // example Year_PayPal_Premium_B. The FVD subscription click above puts the pack
                // first.
                case AdvancedCrossSaleSplitTestFvdClickPayOnPaymentButtonEvent
                    fvdAdvancedCrossSaleSplitTestFvdClickPayOnPaymentButtonEvent:
                {
                    var splitTestGroup =
                        fvdAdvancedCrossSaleSplitTestFvdClickPayOnPaymentButtonEvent.SplitTestGroup.GroupName;
                    var packName = fvdAdvancedCrossSaleSplitTestFvdClickPayOnPaymentButtonEvent.PackName;
                    var paySystem = fvdAdvancedCrossSaleSplitTestFvdClickPayOnPaymentButtonEvent.PaySystem;
                    var paymentType = fvdAdvancedCrossSaleSplitTestFvdClickPayOnPaymentButtonEvent.PaymentType;

                    SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, FvdAdvancedCrossSell, "pay_selected",
                        $"{paymentType}_{paySystem}_{packName}_{splitTestGroup}");
                    break;
                }
                case FvdRemoveBrandingAttentionPopupShowEvent _:
                    SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, FvdRemoveBrandingPopup,
                        "show_notification_popup");
                    break;

                case FvdRemoveBrandingAttentionPopupDownloadWithoutLogoClickEvent _:
                    SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, FvdRemoveBrandingPopup,
                        "click_download_without_logo");
                    break;

                case FvdRemoveBrandingAttentionPopupContinueWithLogoClickEvent _:
                    SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, FvdRemoveBrandingPopup,
                        "click_download_with_logo");
                    break;

                // The label is payment information followed by payment system.
                case FvdRemoveBrandingAttentionPopupPaySelectedEvent fvdRemoveBrandingAttentionPopupPaySelectedEvent:
                    SendGoogleAnalyticsEvent(FvdExperimentsTrackingId, FvdRemoveBrandingPopup,
                        "pay_selected_notification_popup",
                        $"{fvdRemoveBrandingAttentionPopupPaySelectedEvent.PaymentInformation}_{fvdRemoveBrandingAttentionPopupPaySelectedEvent.PaymentSystem}");
                    break;

                case Analytics.Events.FVC.SplitTests.PopularFormatsOfferwall.FirstStartEvent popularFormatsOfferwallFirstStartEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, NewOfferwall, "first_open_fvc",
                        popularFormatsOfferwallFirstStartEvent.Group.GroupName);
                    break;

                case Analytics.Events.FVC.SplitTests.PopularFormatsOfferwall.ShowEvent popularFormatsOfferwallShowEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, NewOfferwall, "show_offerwall",
                        popularFormatsOfferwallShowEvent.ConversionFormat);
                    break;

                case Analytics.Events.FVC.SplitTests.PopularFormatsOfferwall.CloseEvent popularFormatsOfferwallCloseEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, NewOfferwall, "close_offerwall",
                        popularFormatsOfferwallCloseEvent.ConversionFormat);
                    break;

                // Pay-selected labels from the offerwall end with the literal Enabled. The case
                // below, for payments made elsewhere, starts with fromOthers_ and ends with the
                // group name, so both flows share one action yet can still be told apart.
                case Analytics.Events.FVC.SplitTests.PopularFormatsOfferwall.PaySelectedEvent popularFormatsOfferwallPaySelectedEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, NewOfferwall, "pay_selected",
                        $"{popularFormatsOfferwallPaySelectedEvent.ConversionFormat}_{popularFormatsOfferwallPaySelectedEvent.PaymentInformation}_{popularFormatsOfferwallPaySelectedEvent.PaymentSystem}_Enabled");
                    break;

                case Analytics.Events.FVC.SplitTests.PopularFormatsOfferwall.PaySelectedWithoutOfferwallEvent popularFormatsOfferwallPaySelectedWithoutOfferwallEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, NewOfferwall, "pay_selected",
                        $"fromOthers_{popularFormatsOfferwallPaySelectedWithoutOfferwallEvent.PaymentSystem}_{popularFormatsOfferwallPaySelectedWithoutOfferwallEvent.PaymentInformation}_{popularFormatsOfferwallPaySelectedWithoutOfferwallEvent.Group.GroupName}");
                    break;

                case Analytics.Events.FVC.SplitTests.PopularFormatsOfferwall.ShowOfferEvent popularFormatsOfferwallShowOfferEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, NewOfferwall, "show_offer",
                        $"{popularFormatsOfferwallShowOfferEvent.ConversionFormat}_Enabled");
                    break;

                // Offer shows from outside the offerwall use the prefix fromOther_ and the group
                // name.
                case Analytics.Events.FVC.SplitTests.PopularFormatsOfferwall.ShowOfferWithoutOfferwallEvent popularFormatsOfferwallShowOfferWithoutOfferwallEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, NewOfferwall, "show_offer",
                        $"fromOther_{popularFormatsOfferwallShowOfferWithoutOfferwallEvent.Group.GroupName}");
                    break;

                // Two split tests are reported together. Labels join the GiraffeTimer group and
                // the advanced subscription group, so results can be crossed between the two
                // experiments.
                case Analytics.Events.FVC.SplitTests.GiraffeTimer.FirstStartEvent giraffeTimerFirstStartEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, GiraffeTimer, "first_open_fvc",
                        $"{giraffeTimerFirstStartEvent.GiraffeTimerSplitTestGroup.GroupName}_" +
                        $"{giraffeTimerFirstStartEvent.AdvancedSubscriptionSplitTestGroup.GroupName}");
                    break;

                case Analytics.Events.FVC.SplitTests.GiraffeTimer.ShowDiscountOfferEvent giraffeTimerShowDiscountOfferEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, GiraffeTimer, "show_giraffe",
                        $"{giraffeTimerShowDiscountOfferEvent.PackName}_" +
                        $"{giraffeTimerShowDiscountOfferEvent.GiraffeTimerSplitTestGroup.GroupName}_" +
                        $"{giraffeTimerShowDiscountOfferEvent.AdvancedSubscriptionSplitTestGroup.GroupName}");
                    break;

                case Analytics.Events.FVC.SplitTests.GiraffeTimer.PaySelectedDiscountEvent giraffeTimerPaySelectedDiscountEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, GiraffeTimer, "pay_selected_giraffe",
                        $"{giraffeTimerPaySelectedDiscountEvent.PackName}_" +
                        $"{giraffeTimerPaySelectedDiscountEvent.PaymentSystem}_" +
                        $"{giraffeTimerPaySelectedDiscountEvent.GiraffeTimerSplitTestGroup.GroupName}_" +
                        $"{giraffeTimerPaySelectedDiscountEvent.AdvancedSubscriptionSplitTestGroup.GroupName}");
                    break;

                // Weekly advanced subscription events label with the group, and from the offer
                // shows on also with the pack name in front.
                case Analytics.Events.FVC.SplitTests.WeekAdvancedSubscription.FirstStartEvent weekAdvancedSubscriptionFirstStartEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, WeekAdvancedSubscription, "first_open_fvc",
                        weekAdvancedSubscriptionFirstStartEvent.Group.GroupName);
                    break;

                case Analytics.Events.FVC.SplitTests.WeekAdvancedSubscription.ShowOfferEvent weekAdvancedSubscriptionShowOfferEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, WeekAdvancedSubscription, "show_offer",
                        $"{weekAdvancedSubscriptionShowOfferEvent.PackName}_{weekAdvancedSubscriptionShowOfferEvent.Group.GroupName}");
                    break;

                case Analytics.Events.FVC.SplitTests.WeekAdvancedSubscription.ShowDiscountOfferEvent weekAdvancedSubscriptionShowDiscountOfferEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, WeekAdvancedSubscription, "show_giraffe",
                        $"{weekAdvancedSubscriptionShowDiscountOfferEvent.PackName}_{weekAdvancedSubscriptionShowDiscountOfferEvent.Group.GroupName}");
                    break;

                // The label order is pack, payment system, offer type, then group.
                case Analytics.Events.FVC.SplitTests.WeekAdvancedSubscription.PaySelectedEvent weekAdvancedSubscriptionPaySelectedWeekEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, WeekAdvancedSubscription, "pay_selected",
                        $"{weekAdvancedSubscriptionPaySelectedWeekEvent.PackName}_{weekAdvancedSubscriptionPaySelectedWeekEvent.PaymentSystem}_{weekAdvancedSubscriptionPaySelectedWeekEvent.OfferType}_{weekAdvancedSubscriptionPaySelectedWeekEvent.Group.GroupName}");
                    break;

                case Analytics.Events.FVC.SplitTests.WeekAdvancedSubscription.PaySelectedDiscountEvent weekAdvancedSubscriptionPaySelectedWeekDiscountEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, WeekAdvancedSubscription, "pay_selected_giraffe",
                        $"{weekAdvancedSubscriptionPaySelectedWeekDiscountEvent.PackName}_{weekAdvancedSubscriptionPaySelectedWeekDiscountEvent.PaymentSystem}_{weekAdvancedSubscriptionPaySelectedWeekDiscountEvent.Group.GroupName}");
                    break;

                // Mega pack button timer events always end their label with the group name.
                case Analytics.Events.FVC.SplitTests.MegaPackButtonTimer.FirstStartEvent megaPackButtonTimerFirstStartEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, MegaPackButtonTimer, "first_open_fvc",
                        megaPackButtonTimerFirstStartEvent.Group.GroupName);
                    break;

                case Analytics.Events.FVC.SplitTests.MegaPackButtonTimer.ShowButtonEvent megaPackButtonTimerShowButtonEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, MegaPackButtonTimer, "show_megapackbutton",
                        megaPackButtonTimerShowButtonEvent.Group.GroupName);
                    break;

                // The label is the source the window was opened from, followed by the group.
                case Analytics.Events.FVC.SplitTests.MegaPackButtonTimer.ShowOfferEvent megaPackButtonTimerShowOfferEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, MegaPackButtonTimer, "show_purchase_window",
                        $"{megaPackButtonTimerShowOfferEvent.Source}_{megaPackButtonTimerShowOfferEvent.Group.GroupName}");
                    break;

                case Analytics.Events.FVC.SplitTests.MegaPackButtonTimer.PaySelectedEvent megaPackButtonTimerPaySelectedEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, MegaPackButtonTimer, "pay_selected",
                        $"{megaPackButtonTimerPaySelectedEvent.OfferType}_{megaPackButtonTimerPaySelectedEvent.PaymentSystem}_{megaPackButtonTimerPaySelectedEvent.Source}_{megaPackButtonTimerPaySelectedEvent.Group.GroupName}");
                    break;

                // Every Super Speed One Click event uses the group name alone as its label, so the
                // actions separate the conversion-window and tray-offer flows.
                case Analytics.Events.FVC.SplitTests.SuperSpeedOneClick.FirstStartEvent superSpeedOneClickFirstStartEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, SuperSpeedOneClick, "first_open_fvc",
                        superSpeedOneClickFirstStartEvent.Group.GroupName);
                    break;

                case Analytics.Events.FVC.SplitTests.SuperSpeedOneClick.ShowOfferOnConversionWindowEvent superSpeedOneClickShowOfferOnConversionWindowEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, SuperSpeedOneClick, "show_conversion_window",
                        superSpeedOneClickShowOfferOnConversionWindowEvent.Group.GroupName);
                    break;

                case Analytics.Events.FVC.SplitTests.SuperSpeedOneClick.ClickOfferOnConversionWindowEvent superSpeedOneClickClickOfferOnConversionWindowEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, SuperSpeedOneClick, "click_speedpack_conversion_window",
                        superSpeedOneClickClickOfferOnConversionWindowEvent.Group.GroupName);
                    break;

                case Analytics.Events.FVC.SplitTests.SuperSpeedOneClick.ShowTrayOfferEvent superSpeedOneClickShowTrayOfferEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, SuperSpeedOneClick, "show_speedpack_trayoffer",
                        superSpeedOneClickShowTrayOfferEvent.Group.GroupName);
                    break;

                case Analytics.Events.FVC.SplitTests.SuperSpeedOneClick.CloseTrayOfferEvent superSpeedOneClickCloseTrayOfferEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, SuperSpeedOneClick, "close_speedpack_trayoffer",
                        superSpeedOneClickCloseTrayOfferEvent.Group.GroupName);
                    break;

                case Analytics.Events.FVC.SplitTests.SuperSpeedOneClick.ClickTrayOfferEvent superSpeedOneClickClickTrayOfferEvent:
                    SendGoogleAnalyticsEvent(FvcExperimentsTrackingId, SuperSpeedOneClick, "click_speedpack_trayoffer",
                        superSpeedOneClickClickTrayOfferEvent.Group.GroupName);
                    break;

                // Unknown event types send nothing and return false.
                default:
                    return false;
            }

            // Reached by every case that breaks, including IDelayedEvent registration and
            // PasteUrlEvent with the toggle off.
            return true;
        }

        private string GetNewSpeedFunnelGroup(SplitTesting.SplitTestGroup group) => $"{group}Variant";

        /// <summary>
        /// Maps both supported applications to the same category. Any other App value throws
        /// NotSupportedException, which reaches the caller of Send.
        /// </summary>
        private string GetExitOfferGaCategory(App app)
        {
            switch (app)
            {
                case App.Fvc:
                case App.Fvd:
                    return "Exit Popup";
                default:
                    throw new NotSupportedException($"Unknown application {app}");
            }
        }

        /// <summary>
        /// Sends an exit-offer hit to the property of the application that raised it. Send
        /// evaluates GetExitOfferGaCategory as an argument first, and that method already throws
        /// for unsupported apps. On those paths this default is reached only if the two switches
        /// accept different App values.
        /// </summary>
        private void SendGoogleAnalyticsEventForExitOffer(App app, string category, string action, string label = null)
        {
            string trackingId;
            switch (app)
            {
                case App.Fvc:
                    trackingId = GoldPackSalesPipelineTrackingId;
                    break;

                case App.Fvd:
                    trackingId = FvdPremiumPackTrackingId;
                    break;

                default:
                    throw new NotSupportedException($"Unknown application {app}");
            }

            SendGoogleAnalyticsEvent(trackingId, category, action, label);
        }

        /// <summary>
        /// For example, with FreeFvdConfigToggle enabled and a count of 4, the hit goes to
        /// FvdStatTrackingId with category Download_free, action download and label "4". With the
        /// toggle off the category is Download. The toggle is read on every call, so a change
        /// applies from the next event.
        /// </summary>
        private void SendMaxDownloadsCountEvent(int count)
        {
            var category = Configuration.IsEnabled<FreeFvdConfigToggle>() ? DownloadFreeVersion : Download;

            SendGoogleAnalyticsEvent(FvdStatTrackingId, category, "download", count.ToString());
        }

        /// <summary>
        /// Builds the hit object directly, because it needs custom dimensions and session control
        /// and the string overload can set neither. SessionControl.Start marks this launch hit as
        /// opening a new session.
        /// </summary>
        private void SendApplicationLaunchEvent(FvdApplicationLaunchEvent fvdApplicationLaunchEvent)
        {
            var category = Configuration.IsEnabled<FreeFvdConfigToggle>() ? LaunchFreeVersion : Launch;

            // CustomDimensions has no setter. The nested initializer calls Add on the list the
            // constructor created, appending ShortAppName first and AppVersion second, and the
            // builder receives them in that order.
            var e = new GoogleAnalyticsEventInfo(FvdStatTrackingId, category, "Start")
            {
                CustomDimensions =
                {
                    fvdApplicationLaunchEvent.ShortAppName,
                    fvdApplicationLaunchEvent.AppVersion
                },
                SessionControl = SessionControl.Start
            };

            SendGoogleAnalyticsEvent(e);
        }

        /// <summary>
        /// For example, IsCustomWatermark true gives "Custom Watermark" and false gives "Sales
        /// Pipeline".
        /// </summary>
        private string GetCategoryForCustomWatermarkTaggedEvent(CustomWatermarkTaggedEvent @event)
        {
            return @event.IsCustomWatermark ? CustomWatermark : SalesPipeline;
        }

        /// <summary>
        /// Builds the deduplication key from the runtime type's full name followed directly by the
        /// wizard session ID, with no separator. Different event types in one session get different
        /// keys, and the same type gets a new key in a new session. For example, a
        /// WebPackShowOfferEvent in session 5 and another in session 6 are both sent.
        /// </summary>
        private string GetEventKey(IWizardSessionId @event)
        {
            return $"{@event.GetType().FullName}{@event.WizardSessionId}";
        }

        /// <summary>
        /// Sends only when eventKey has not been seen before. The key is recorded after the send
        /// has been started, so if starting it throws, no key is added and a later identical event
        /// is tried again. A POST that later fails still leaves its key recorded, because the
        /// request runs in the background.
        /// </summary>
        private void SendGoogleAnalyticsEventOnce(string eventKey, string trackingId, string category, string action, string label = null)
        {
            if (_eventHashes.Contains(eventKey)) return;

            SendGoogleAnalyticsEvent(trackingId, category, action, label);
            _eventHashes.Add(eventKey);
        }

        /// <summary>
        /// Builds the request content and starts the POST without awaiting it. Send therefore
        /// returns at once, and network errors never reach its caller. The fluent builder receives
        /// the fields in this fixed order. Label may be null, and sessionControl is null for
        /// ordinary hits.
        /// </summary>
        private void SendGoogleAnalyticsEvent(GoogleAnalyticsEventInfo analyticsEventInfo)
        {
            // The enum name is lowercased: Start becomes "start" and End becomes "end".
            var sessionControl = analyticsEventInfo.SessionControl != SessionControl.None
                ? analyticsEventInfo.SessionControl.ToString().ToLower()
                : null;

            var content = Build.HttpContentForGoogleAnalytics.WithTrackingId(analyticsEventInfo.TrackingId)
                .WithClientId(_clientId)
                .WithCategory(analyticsEventInfo.Category)
                .WithAction(analyticsEventInfo.Action)
                .WithLabel(analyticsEventInfo.Label)
                .WithCustomDimensions(analyticsEventInfo.CustomDimensions)
                .WithSessionControl(sessionControl);

            // PostAsync begins the request. Its task is tracked until completion so that shutdown
            // can wait for it.
            var runningRequestTask = _httpClient.PostAsync(GoogleAnalyticsApiUrl, content);
            // Added before the continuation is attached. If the continuation came first, a request
            // that finished at once could run RemoveRunningRequest before the add, and the
            // completed task would then stay in the list permanently.
            AddRunningRequest(runningRequestTask);
            // ContinueWith without options runs on success, failure and cancellation alike, so
            // each task is removed whatever its outcome. Neither the response nor any exception is
            // inspected here.
            runningRequestTask.ContinueWith(task =>
            {
                RemoveRunningRequest(runningRequestTask);
            });
        }

        /// <summary>
        /// Shorthand for hits with no custom dimensions and no session control, which covers nearly
        /// every case in Send.
        /// </summary>
        private void SendGoogleAnalyticsEvent(string trackingId, string category, string action, string label = null)
        {
            SendGoogleAnalyticsEvent(new GoogleAnalyticsEventInfo(trackingId, category, action, label));
        }

        /// <summary>
        /// Called on the thread that invoked Send. During shutdown it is also called under the lock
        /// from SendDelayedEvents, where re-entering the same Monitor succeeds.
        /// </summary>
        private void AddRunningRequest(Task task)
        {
            lock (_locker)
            {
                _runningRequests.Add(task);
            }
        }

        /// <summary>
        /// Runs in the continuation of each POST. It blocks while HandleApplicationShutdown holds
        /// the lock, so removals attempted during shutdown happen only after the lock is released.
        /// A task that is not in the list is ignored.
        /// </summary>
        private void RemoveRunningRequest(Task task)
        {
            lock (_locker)
            {
                if (_runningRequests.Contains(task))
                {
                    _runningRequests.Remove(task);
                }
            }
        }
    }
}
