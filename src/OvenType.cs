/*
 * Names the oven models known to the business objects; with no explicit values, each member's
 * integer is its declared position, starting at SBK as 0.
 */
using UpdateControls.Collections;
using UpdateControls.Fields;

namespace ChefCommPlus.BusinessObjects {
	public enum OvenType {
    SBK,
    Tornado,
    Tornado_2,
		TornadoTouch,
    Plexor,
    DNK,
    C3,
        I5,
        I3,
        I3_PBLX,
    NGO,
    SOTA,
    SotaItemsOnly,
    Encore,
    Bullet,
        G2,
        G5,
        HHD,
        HHD_PAN,
        HHS,
        HHS_PAN,
        I5Multi,
        High_h_Batch,
        High_h_Conveyor
  }
}
