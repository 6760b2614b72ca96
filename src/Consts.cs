/*
 * Integer identifiers for object kinds (Obj) and categories (Cat), sub-kind codes (Sub), and three
 * string keys, all gathered as constants in one class.
 */
namespace PSInterface
{
	public class Consts
	{
		/// <summary>
		/// The Obj and Cat values share one numbering range and are not contiguous: 6 and 14 are
		/// skipped.
		/// </summary>
		public const int ObjTS = 1;

		public const int ObjVdiHost = 2;

		public const int ObjGateway = 3;

		public const int ObjPC = 4;

		public const int ObjTemplate = 5;

		public const int ObjBackup = 7;

		public const int ObjSysSched = 8;

		public const int ObjSite = 9;

		public const int CatSettings = 10;

		public const int ObjThinclientos = 11;

		public const int ObjThinclientprinter = 12;

		public const int ObjThinclientgroup = 13;

		public const int ObjPool = 15;

		public const int ObjGuestsTodel = 16;

		public const int CatPublishing = 17;

		public const int CatThinclientOptions = 18;

		public const int ObjTSGroup = 19;

		public const int ObjNpdf = 20;

		public const int ObjThinclient = 21;

		public const int CatLoadbalancer = 22;

		public const int CatConnection = 23;

		public const int CatUnivScan = 24;

		public const int CatUnivPrint = 25;

		public const int CatInformation = 26;

		public const int CatLicensing = 27;

		public const int CatVDI = 28;

		public const int CatReporting = 29;

		public const int ObjClientRule = 30;

		public const int Icon = 31;

		public const int ObjThinclientsSheduler = 32;

		public const int ObjAdmin = 33;

		public const int ObjAudit = 34;

		/// <summary>
		/// The Sub codes run upward from 4278190081. SubObjSched and SubObjGuest are negative ints
		/// whose 32-bit patterns equal 4278190084 and 4278190085, so comparing them with the uint
		/// members needs an unchecked cast.
		/// </summary>
		public const uint SubDWordList = 4278190081u;

		public const uint SubIntList = 4278190082u;

		public const uint SubSemicolonSeperatedStr = 4278190083u;

		public const int SubObjSched = -16777212;

		public const int SubObjGuest = -16777211;

		public const uint SubObjPool = 4278190086u;

		public const uint SubObjPoolAllGuestsInHost = 4278190087u;

		public const uint SubObjPoolAllGuestsInFarm = 4278190088u;

		public const uint SubObjPoolGuest = 4278190089u;

		public const uint SubObjPoolNativePool = 4278190090u;

		public const uint SubObjPoolPool = 4278190091u;

		public const uint SubObjPoolTemplate = 4278190092u;

		/// <summary>
		/// Unlike the numeric codes above, these three are string keys.
		/// </summary>
		public const string OBJECT_ID = "ObjectID";

		public const string OBJECT_NAME = "ObjectName";

		public const string OBJECT_TYPE = "ObjectType";
	}
}
