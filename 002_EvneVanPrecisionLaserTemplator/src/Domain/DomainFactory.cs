/*
 * Maps each entity type to the adapter that reads and writes it, so callers pass only a type and a
 * path to Save or Open. TemplateData gets extra handling around its unit flag: it is set to inches
 * on every save, and a template opened without the flag is converted once after loading.
 */
using System;
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    public static class DomainFactory
    {
        /// <summary>
        /// Matching is on the exact type, so a subclass of a listed type is not matched; an
        /// unlisted type returns null.
        /// </summary>
        public static Interface.IEntityAdapter CreateAdapter(Type entityType)
        {
            // TemplateData, EncryptionSettings and DecryptionSettings all share BinaryAdapter.
            if (entityType == typeof(TemplateData))
                return new BinaryAdapter();
            else if (entityType == typeof(DXFFile))
                return new DXFAdapter();
            else if (entityType == typeof(UserSettings))
                return new UserSettingsAdapter();
            else if (entityType == typeof(EstimateSettings))
                return new EstimateSettingsAdapter();
            else if (entityType == typeof(ShopPDFFile))
                return new ShopPdfAdapter();
            else if (entityType == typeof(PDFFile))
                return new PdfAdapter();
            else if (entityType == typeof(Entity.AdditionalJobItemFile))
                return new AdditionalJobItemFileAdapter();
            else if (entityType == typeof(EncryptionSettings))
                return new BinaryAdapter();
            else if (entityType == typeof(DecryptionSettings))
                return new BinaryAdapter();
            else if (entityType == typeof(UserStatistics))
                return new UserStatisticsAdapter();
            else if (entityType == typeof(CustomReportFile))
                return new CustomReportAdapter();
            else if (entityType == typeof(AvailableTutorials))
                return new TutorialAdapter();
            else if (entityType == typeof(ShortcutAdapterData))
                return new ShortcutKeysAdapter();
            else if (entityType == typeof(ImportJobMappings))
                return new ImportJobDataMappingAdapter();
            else if (entityType == typeof(DWGFile))
                return new DWGOpenerAdapter();

            return null;
        }

        public static bool Save<T>(string fileName, T data)
        {
            if (typeof(T) == typeof(TemplateData))
            {
                // The flag is set on the caller's own object before it is written.
                TemplateData td = data as TemplateData;
                if (td != null) td.CommonInInches = true;
            }

            Interface.IEntityAdapter adapter = CreateAdapter(typeof(T));
            return adapter.Save(fileName, data);
        }

        public static T Open<T>(string fileName) where T : new()
        {
            Interface.IEntityAdapter adapter = CreateAdapter(typeof(T));
            // The new() constraint is passed through to the adapter's Open.
            T data = adapter.Open<T>(fileName);

            if (typeof(T) == typeof(TemplateData))
            {
                TemplateData td = data as TemplateData;
                // Conversion runs before the flag is set, so data already carrying the flag is
                // never converted again.
                if (td != null && !td.CommonInInches)
                {
                    td.ConvertToNewCommon();
                    td.CommonInInches = true;
                }
            }

            return data;
        }
    }
}
