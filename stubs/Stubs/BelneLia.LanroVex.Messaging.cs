// Stand-in for the maker's engine messaging library (BelneLia.LanroVex.Messaging): the codes of
// the messages the engine sends to the open views.
namespace BelneLia.LanroVex.Messaging
{
    /// <summary>
    /// The codes of the engine's messages to the views. The 3D plot host compares by these names
    /// where the plot and time plot hosts compare the same message by number, branch for branch:
    /// the message that ends the re-initialisation window and redraws (109), the one whose redraw
    /// stops after the node check (103), the one whose redraw waits on MMinqcmp (117) and the one
    /// that makes the caption (207). The program does not tell which of data changed and require
    /// refresh is the plot host's 201, nor the numbers of the three deletion messages: these keep
    /// the numbers they had here.
    /// </summary>
    public enum NmdMessageCodes
    {
        NmdMessageCodes_mh_appmsg = 109,
        NmdMessageCodes_mh_data_changed = 1,
        NmdMessageCodes_mh_active_data_changed = 103,
        NmdMessageCodes_mh_require_refresh = 3,
        NmdMessageCodes_mh_sim_cmplted = 117,
        NmdMessageCodes_mh_obj_deleted = 207,
        NmdMessageCodes_mh_obj_deleted_by_deletion = 6,
        NmdMessageCodes_mh_var_ae_deleted = 7,
        NmdMessageCodes_mh_objman_ae_deleted = 8
    }
}
