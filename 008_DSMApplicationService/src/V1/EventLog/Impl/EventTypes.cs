/*
 * Holds constant string codes that name event types for printing and saving stickers and for
 * setting and operating counters.
 */
namespace DSMApplication.Service.V1.EventLog.Impl
{
	public static class EventTypes
	{
		public const string StickerPrinting = "STICKER-PRINT";
		public const string StickerSaving = "STICKER-SAVE";
		public const string CounterSetting = "COUNTER-SET";
		public const string CounterOperation = "COUNTER-OP";
	}
}
