    /*
     * One formation row. SetParam stores the id and TeamManager, makes this the button's invoke
     * target and shows the formation name, and a click passes the id and this object to
     * TeamManager.SelectFormation.
     */
    using UnityEngine;

    public class FormationListItem : MonoBehaviour
    {
        public TeamManager tm;

        int formationId;

        public UIButton button;

	    public Label label;

        public void SetParam(int _formationId, TeamManager _tm)
        {
            tm = _tm;
            formationId = _formationId;
            button.scriptWithMethodToInvoke = this;
            label.Text = FormationDataManager.Get (_formationId).name;
        }

        public void OnClickButton()
        {
            if (tm != null)
            {
                tm.SelectFormation(formationId, gameObject);
            }
        }
 
    }
