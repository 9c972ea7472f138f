/*
 * Mirrors the reserve-member paging, sort and filter state of a SelfTrainingScene onto buttons and
 * labels. Click handlers only forward to the scene. Update re-reads the scene's
 * FootballerFilterAndSort every frame, so the display follows whatever the scene changed.
 * SetTrainingScene must be called first; until then Update returns early.
 */
using UnityEngine;

public class SelfTrainingReserveMemberControl : MonoBehaviour {
    public GameObject m_prevButton;
    public GameObject m_nextButton;
    public Label m_currentPageLabel;
    public Label m_maxPageLabel;
    public Label m_currentSort;
    public Label m_currentFilter;
    private SelfTrainingScene m_selfTrainingScene;
    FootballerFilterAndSort<SelfTrainingScene.footballerDataHelperClass> m_footballerFilterAndSort;

    public void SetTrainingScene(SelfTrainingScene selfTrainingScene)
    {
        m_selfTrainingScene = selfTrainingScene;
        m_footballerFilterAndSort = selfTrainingScene.GetFootballerFilterAndSort();

        // Calls Update at once so buttons and labels are correct before the next frame.
        Update();
    }

    void OnClickNextPage()
    {
        m_selfTrainingScene.NextReservePage();
    }

    void OnClickPrevPage()
    {
        m_selfTrainingScene.PrevReservePage();
    }

     void OnClickSort()
     {
         m_selfTrainingScene.SortReserveMemberList();
     }
     void OnClickFilter()
     {
         m_selfTrainingScene.FilterReserveMemberList();
     }

    void Update()
    {
        if(m_selfTrainingScene == null)
            return;

        // The filter/sort object is cached once in SetTrainingScene, so a scene that returned null
        // leaves the display untouched from then on.
        if (m_footballerFilterAndSort == null)
            return;

        m_prevButton.gameObject.SetActive(m_footballerFilterAndSort.HasPrevPage());
        m_nextButton.gameObject.SetActive(m_footballerFilterAndSort.HasNextPage());
        m_currentPageLabel.text = m_footballerFilterAndSort.GetCurrentPageText();
        m_maxPageLabel.text = m_footballerFilterAndSort.GetMaxPageText();

        m_currentSort.Text = m_footballerFilterAndSort.GetSortText();
        m_currentFilter.Text = m_footballerFilterAndSort.GetFilterText();
    }
}
