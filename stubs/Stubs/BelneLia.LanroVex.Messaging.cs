// Stand-in for the maker's engine messaging library (BelneLia.LanroVex.Messaging): the codes of
// the messages the engine sends to the open views.
namespace BelneLia.LanroVex.Messaging
{
    /// <summary>The codes of the engine's messages to the views.</summary>
    public enum NmdMessageCodes
    {
        NmdMessageCodes_mh_appmsg,
        NmdMessageCodes_mh_data_changed,
        NmdMessageCodes_mh_active_data_changed,
        NmdMessageCodes_mh_require_refresh,
        NmdMessageCodes_mh_sim_cmplted,
        NmdMessageCodes_mh_obj_deleted,
        NmdMessageCodes_mh_obj_deleted_by_deletion,
        NmdMessageCodes_mh_var_ae_deleted,
        NmdMessageCodes_mh_objman_ae_deleted
    }
}
