/*
 * Holds a wizard's title, its ordered page array and the last object array handed to SetObjects,
 * and forwards those objects to every page. Pages and objects can arrive in either order: the
 * Pages setter re-sends any objects already stored, so newly assigned pages get the same data.
 * Count reports zero while no page array exists.
 */
namespace ALRINOR.Zeno
{
    internal class Wizard : IWizard
    {
        private string m_strTitle;
        private object[] m_arrObject;
        private IWizardPage[] m_WizardPages;   

        #region Constructors

        /// <summary>
        /// Leaves every field null; subclasses such as DialUpWizard assign Title and Pages
        /// afterwards.
        /// </summary>
        protected Wizard()
        {
            
        }

        public Wizard(string strTitle, IWizardPage[] pages)
        {
            this.m_strTitle = strTitle;
            this.m_WizardPages = pages;
        }

        public Wizard(string strTitle, IWizardPage[] pages, object[] objs)
        {
            this.m_strTitle = strTitle;
            this.m_WizardPages = pages;
            // Pages are assigned first so this call reaches them.
            this.SetObjects(objs);
        }

        #endregion

        #region IWizard Members

        public int Count
        {
            get 
            { 
                if(m_WizardPages != null)
                    return m_WizardPages.Length;
                else
                    return 0;
            }
        }

        public string Title
        {
            get
            {
                return m_strTitle;
            }
            set
            {
                m_strTitle = value;
            }
        }

        public IWizardPage[] Pages
        {
            get
            {
                return m_WizardPages;
            }

            set
            {
                m_WizardPages = value;

                // Re-sends stored objects so replacement pages are not left without data.
                if (m_arrObject != null)
                {
                    SetObjects(m_arrObject);
                }
            }
        }

        public virtual void SetObjects(object[] arrObject)
        {
            // Stored even when there are no pages yet, so a later Pages assignment can forward it.
            m_arrObject = arrObject;

            if (m_WizardPages != null)
            {
                foreach (IWizardPage page in m_WizardPages)
                {
                    page.SetObjects(arrObject);
                }
            }
        }

        #endregion
    }
}
