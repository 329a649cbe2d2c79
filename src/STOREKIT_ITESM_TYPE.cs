// The pack row's currency kind, numbered as LoadIAP.IAPType (1 gold packs, 2 money packs).
public enum STOREKIT_ITESM_TYPE
{
	NODEFINED = 0,
	COIN = 1,
	GEMS = 2
}
