/*
 * Two shared instances, Next and Back, that add a fixed step to a page index: Next.Navigate(2)
 * returns 3, Back.Navigate(2) returns 1.
 */
namespace WcfRawDataReaderClient
{
    public class WizardDirection
    {
        private static readonly WizardDirection _next = new WizardDirection(1);

        private static readonly WizardDirection _back = new WizardDirection(-1);

        private readonly int _pageIndexModifier;

        /// <summary>
        /// Being private, the constructor leaves Next and Back the only instances, so comparisons
        /// such as direction == WizardDirection.Next work by reference.
        /// </summary>
        private WizardDirection(int pageIndexModifier)
        {
            _pageIndexModifier = pageIndexModifier;
        }

        public int Navigate(int currentPageIndex)
        {
            return currentPageIndex + _pageIndexModifier;
        }

        public static WizardDirection Next
        {
            get { return _next; }
        }

        public static WizardDirection Back
        {
            get { return _back; }
        }
    }
}
