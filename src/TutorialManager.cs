using System.Collections.Generic;
using DORNEMEX;

/// <summary>
/// Remembers which career tutorials (and tutorial videos) the player has been shown, so each is
/// shown once per career.
/// </summary>
public class TutorialManager
{
    private class TutorialManagerSaveable
    {
        public List<TutorialType> shownTutorials;
    }

    private List<TutorialType> m_shown_tutorials = new List<TutorialType>();

    public bool ShouldShowTutorial(TutorialType tutorial_type)
    {
        return !m_shown_tutorials.Contains(tutorial_type);
    }

    public void NotifyTutorialShown(TutorialType tutorial_type)
    {
        if (!m_shown_tutorials.Contains(tutorial_type))
        {
            m_shown_tutorials.Add(tutorial_type);
        }
    }

    public object GetSaveData()
    {
        return new TutorialManagerSaveable { shownTutorials = new List<TutorialType>(m_shown_tutorials) };
    }

    /// <summary>
    /// Anything other than this manager's own save data is refused.
    /// </summary>
    public bool NotifyLoad(object data)
    {
        TutorialManagerSaveable saveable = data as TutorialManagerSaveable;
        if (saveable == null)
        {
            return false;
        }

        m_shown_tutorials = saveable.shownTutorials != null ? new List<TutorialType>(saveable.shownTutorials) : new List<TutorialType>();
        return true;
    }
}
