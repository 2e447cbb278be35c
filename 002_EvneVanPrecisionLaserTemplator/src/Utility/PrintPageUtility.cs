/*
 * Keeps a list of print pages in step with a template. Fixed pages are added once, template pages
 * and photos are added or removed to match the current data, and the list is then sorted.
 * ContainsPage and PrintPage look up an entry by page type and tag, comparing string tags by value
 * and other tags by reference. Template pages are therefore matched by the Page object itself and
 * photos by their file path.
 */
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Events;
using EvneVan.PrecisionLaserTemplator.Presenter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    public class PrintPageUtility
    {
        public static void InitializePages(
            TemplateData templateData, List<PrintPage> printPages)
        {
            // Existing entries are left as they are, so repeated calls only create what is missing
            // and keep earlier Print choices.
            if (!ContainsPage(printPages, PageType.PrependPDF, null))
            {
                string description = string.IsNullOrEmpty(PresenterContext.UserSettings.PrependToPDFDescription)
                    ? LanguageUtility.GetLocalizedTextOrDefault("ESTIMATE_CHECKLIST", "Checklist") : PresenterContext.UserSettings.PrependToPDFDescription;

                var page = new PrintPage(description, PageType.PrependPDF);
                printPages.Add(page);
                // Print for the prepend page is set only when the entry is created, from whether a
                // file to prepend is configured.
                page.Print = PresenterContext.UserSettings.HasFileToPrependToPDF();
            }

            if (!ContainsPage(printPages, PageType.Summary, null))
            {
                printPages.Add(new PrintPage(LanguageUtility.GetLocalizedTextOrDefault("ESTIMATE_SUMMARY", "Summary"), PageType.Summary));
            }

            if (!ContainsPage(printPages, PageType.Estimate, null))
            {
                printPages.Add(new PrintPage(LanguageUtility.GetLocalizedTextOrDefault("ESTIMATE_ESTIMATE", "Estimate"), PageType.Estimate));
            }

            // Notes appear only while the template has notes text, so clearing the notes removes
            // the entry on the next call.
            if (!string.IsNullOrEmpty(templateData.Notes) && !ContainsPage(printPages, PageType.Notes, null))
            {
                printPages.Add(new PrintPage(LanguageUtility.GetLocalizedTextOrDefault("ESTIMATE_NOTES", "Notes"), PageType.Notes));
            }
            else if (string.IsNullOrEmpty(templateData.Notes))
            {
                removePage(printPages, PageType.Notes, null);
            }

            foreach (Page page in templateData.Pages)
            {
                if (!ContainsPage(printPages, PageType.TemplatePage, page))
                {
                    printPages.Add(new PrintPage(page.Name, PageType.TemplatePage, page));
                }
                else
                {
                    // The existing entry is found by reference to the same Page, and its
                    // description is refreshed so a renamed page shows its new name.
                    PrintPage printPage = printPages.Find(x => x.Tag == page);
                    printPage.PageDescription = page.Name;
                }
            }

            // remove PrintPages for pages that have been deleted
            for (int i = printPages.Count - 1; i >= 0; i--)
            {
                // The loop runs backwards so that removals never shift entries still to be
                // visited.
                PrintPage printPage = printPages[i];
                if (printPage.PageType == PageType.TemplatePage)
                {
                    if (!templateData.Pages.Contains((Page)printPage.Tag))
                    {
                        removePage(printPages, PageType.TemplatePage, printPage.Tag);
                    }
                }
            }

            foreach (string photo in PhotoUtility.GetCurrentPhotos(templateData))
            {
                if (!ContainsPage(printPages, PageType.Photo, photo))
                {
                    printPages.Add(new PrintPage(photo, PageType.Photo, photo));
                }
            }

            // remove PrintPages for photo pages that have been deleted
            for (int i = printPages.Count - 1; i >= 0; i--)
            {
                PrintPage printPage = printPages[i];
                if (printPage.PageType == PageType.Photo)
                {
                    // The folder is listed again for each photo entry. An entry is dropped once
                    // its file is deleted or once the file has a matching page.
                    if (!PhotoUtility.GetCurrentPhotos(templateData).Contains((string)printPage.Tag))
                    {
                        removePage(printPages, PageType.Photo, printPage.Tag);
                    }
                }
            }

            // Ordering comes from PrintPage's own comparison, not from the order in which entries
            // were added above.
            printPages.Sort();
        }

        private static void removePage(List<PrintPage> printPages, PageType type, object tag)
        {
            for (int i = printPages.Count - 1; i >= 0; i--)
            {
                // Tags are compared here by reference, unlike in ContainsPage. InitializePages
                // passes each entry's own Tag, or null for Notes, so the intended entries match.
                if (printPages[i].PageType == type && printPages[i].Tag == tag)
                {
                    printPages.RemoveAt(i);
                }
            }
        }

        public static bool ContainsPage(
            List<PrintPage> printPages, PageType type, object tag)
        {
            foreach (PrintPage page in printPages)
            {
                if (page.PageType == type)
                {
                    // Photo paths from separate calls are different string objects, so strings are
                    // compared by content, and CompareTo uses culture-sensitive comparison.
                    if (page.Tag is string && tag is string)
                    {
                        if (((string)page.Tag).CompareTo((string)tag) == 0)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (page.Tag == tag)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public static bool PrintPage(
            List<PrintPage> printPages, PageType type, object tag)
        {
            // For Estimate, the first Estimate entry's Print flag is checked first, and a false
            // there returns before any tag matching.
            if (type == PageType.Estimate)
            {
                PrintPage page = printPages.Find(x => x.PageType == PageType.Estimate);
                if (!page.Print)
                {
                    return false;
                }
            }

            foreach (PrintPage page in printPages)
            {
                if (page.PageType == type)
                {
                    if (page.Tag is string && tag is string)
                    {
                        if (((string)page.Tag).CompareTo((string)tag) == 0)
                        {
                            return page.Print;
                        }
                    }
                    else
                    {
                        if (page.Tag == tag)
                        {
                            return page.Print;
                        }
                    }
                }
            }
            // No entry with this type and tag means the page is not printed.
            return false;
        }
    }
}
