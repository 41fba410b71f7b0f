/*
 * Button handlers for one list item. Each handler reads the numeric index after the underscore in
 * the clicked object's name, or in its parent's name, and hands it to the TurntableCtr singleton.
 * Every handler except the system button does nothing while TurntableCtr is in editing mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerItem : MonoBehaviour
{
    public void OnClickBtn()
    {
        if (TurntableCtr.Instance.isEditing)
        {
            return;
        }

        // A name such as "Item_3" splits into "Item" and "3", giving index 3. A name without an
        // underscore makes split[1] throw, and a non-numeric part makes int.Parse throw.
        string[] split = EventSystem.current.currentSelectedGameObject.transform.name.Split('_');
        int indexID = int.Parse(split[1]);
        TurntableCtr.Instance.ShowGame(indexID);
    }

    public void OnPenBtn()
    {
        if (TurntableCtr.Instance.isEditing)
        {
            return;
        }

        // The index is taken from the parent's name, so the clicked button must sit directly under
        // the object whose name carries the index.
        string[] split = EventSystem.current.currentSelectedGameObject.transform.parent.name.Split('_');
        int indexID = int.Parse(split[1]);

        TurntableCtr.Instance.ShowEditPage(indexID, true);
    }

    public void OnSystemBtn()
    {
        // There is no editing check here, and the false flag tells ShowEditPage this is the system
        // entry.
        string[] split = EventSystem.current.currentSelectedGameObject.transform.name.Split('_');
        int indexID = int.Parse(split[1]);

        TurntableCtr.Instance.ShowEditPage(indexID, false);
    }

    public void OnDeleteBtn()
    {
        if (TurntableCtr.Instance.isEditing)
        {
            string[] split = EventSystem.current.currentSelectedGameObject.transform.parent.name.Split('_');
            int indexID = int.Parse(split[1]);
            TurntableCtr.Instance.DeletePlayerData(indexID);
        }

        // The object is destroyed whether or not editing is on; only the data deletion requires
        // edit mode.
        Destroy(gameObject);
    }
}
