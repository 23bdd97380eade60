/*
 * Keeps localization keys as compile-time data. The nested strings class holds a comma-separated
 * Names list of 56 keys and one ISIString field per key, built from the same text. The audios and
 * sprites classes each hold only an empty Names constant. Nothing here is computed; other code
 * reads the constants or the static fields directly.
 */
namespace InfinityEngine.Localization
{
		/// <summary>
		/// Static holder with no members of its own; each of its three nested classes exposes a
		/// const string called Names.
		/// </summary>
		public static class R3
{
        /// <summary>
        /// Each ISIString below is created once, when this class's static fields are initialized,
        /// with its key text passed to the constructor.
        /// </summary>
        public static class strings
        {
            /// <summary>
            /// The order and spelling here match the fields below one for one, from Buy to
            /// itadds20secsforallmaps. Adding a key means adding it both to this list and as a
            /// field, with the same text in both places. Entries are separated only by commas with
            /// no spaces, so a key must not itself contain a comma. Because this is a const, code
            /// built against it holds a copy of the text as it stood at build time.
            /// </summary>
            public const string Names = @"Buy,glasses,hat,Accessories,elixir,flower,feather,crystal,lightning,energyfinished,_continue,watchavideoandget1life,areyousureyouwanttoexit,okay,touchheretoget1lifeinexchangefor1diamond,checkyourinternetconnection,exit,retry,error,languages,loading,collect100goldfor1diamond,profile,name,selectprofilephoto,doyouwanttoopenlock,open,sound,music,language,vibration,notification,gfxquality,low,medium,high,settings,target,play,stopped,youwin,next,youlost,shop,diamond,timefinished,watchavideotoget15seconds,itadds20secondsforallmaps,itadds30secondsforallmaps,trytoreachomewiththeitemscollected,on,off,itadds5secsforallmaps,itadds10secsforallmaps,itadds15secsforallmaps,itadds20secsforallmaps";
            /// <summary>
            /// The string argument, not the field name, is the key. The two are kept identical
            /// across all 56 fields, so renaming a field alone leaves its key unchanged.
            /// </summary>
            public static ISIString   Buy = new ISIString("Buy");
            public static ISIString   glasses = new ISIString("glasses");
            public static ISIString   hat = new ISIString("hat");
            public static ISIString   Accessories = new ISIString("Accessories");
            public static ISIString   elixir = new ISIString("elixir");
            public static ISIString   flower = new ISIString("flower");
            public static ISIString   feather = new ISIString("feather");
            public static ISIString   crystal = new ISIString("crystal");
            public static ISIString   lightning = new ISIString("lightning");
            public static ISIString   energyfinished = new ISIString("energyfinished");
            /// <summary>
            /// The field carries a leading underscore because continue is a C# keyword. The key
            /// text keeps that underscore too, so the entry reads "_continue", not "continue", both
            /// in Names and here.
            /// </summary>
            public static ISIString   _continue = new ISIString("_continue");
            public static ISIString   watchavideoandget1life = new ISIString("watchavideoandget1life");
            public static ISIString   areyousureyouwanttoexit = new ISIString("areyousureyouwanttoexit");
            public static ISIString   okay = new ISIString("okay");
            public static ISIString   touchheretoget1lifeinexchangefor1diamond = new ISIString("touchheretoget1lifeinexchangefor1diamond");
            public static ISIString   checkyourinternetconnection = new ISIString("checkyourinternetconnection");
            public static ISIString   exit = new ISIString("exit");
            public static ISIString   retry = new ISIString("retry");
            public static ISIString   error = new ISIString("error");
            public static ISIString   languages = new ISIString("languages");
            public static ISIString   loading = new ISIString("loading");
            public static ISIString   collect100goldfor1diamond = new ISIString("collect100goldfor1diamond");
            public static ISIString   profile = new ISIString("profile");
            public static ISIString   name = new ISIString("name");
            public static ISIString   selectprofilephoto = new ISIString("selectprofilephoto");
            public static ISIString   doyouwanttoopenlock = new ISIString("doyouwanttoopenlock");
            public static ISIString   open = new ISIString("open");
            public static ISIString   sound = new ISIString("sound");
            public static ISIString   music = new ISIString("music");
            public static ISIString   language = new ISIString("language");
            public static ISIString   vibration = new ISIString("vibration");
            public static ISIString   notification = new ISIString("notification");
            public static ISIString   gfxquality = new ISIString("gfxquality");
            public static ISIString   low = new ISIString("low");
            public static ISIString   medium = new ISIString("medium");
            public static ISIString   high = new ISIString("high");
            public static ISIString   settings = new ISIString("settings");
            public static ISIString   target = new ISIString("target");
            public static ISIString   play = new ISIString("play");
            public static ISIString   stopped = new ISIString("stopped");
            public static ISIString   youwin = new ISIString("youwin");
            public static ISIString   next = new ISIString("next");
            public static ISIString   youlost = new ISIString("youlost");
            public static ISIString   shop = new ISIString("shop");
            public static ISIString   diamond = new ISIString("diamond");
            public static ISIString   timefinished = new ISIString("timefinished");
            public static ISIString   watchavideotoget15seconds = new ISIString("watchavideotoget15seconds");
            public static ISIString   itadds20secondsforallmaps = new ISIString("itadds20secondsforallmaps");
            public static ISIString   itadds30secondsforallmaps = new ISIString("itadds30secondsforallmaps");
            public static ISIString   trytoreachomewiththeitemscollected = new ISIString("trytoreachomewiththeitemscollected");
            public static ISIString   on = new ISIString("on");
            public static ISIString   off = new ISIString("off");
            /// <summary>
            /// Keys differ in spelling, not just in number. These four use "secs", while the two
            /// earlier ones use "seconds". So itadds20secondsforallmaps and itadds20secsforallmaps
            /// are separate entries.
            /// </summary>
            public static ISIString   itadds5secsforallmaps = new ISIString("itadds5secsforallmaps");
            public static ISIString   itadds10secsforallmaps = new ISIString("itadds10secsforallmaps");
            public static ISIString   itadds15secsforallmaps = new ISIString("itadds15secsforallmaps");
            public static ISIString   itadds20secsforallmaps = new ISIString("itadds20secsforallmaps");
		}
        /// <summary>
        /// Holds only an empty Names constant and no per-entry fields, unlike strings.
        /// </summary>
        public static class audios
        {
            public const string Names = @"";
		}
        /// <summary>
        /// Same shape as audios: an empty Names constant and no per-entry fields.
        /// </summary>
        public static class sprites
        {
            public const string Names = @"";
		}
}
}
