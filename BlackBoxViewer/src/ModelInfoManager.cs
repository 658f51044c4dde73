/*
 * Loads the device model list from BBLangRes's UserControl1 into two parallel static arrays and
 * answers lookups between a model's name and its type. modelInfoInit must run before anything else
 * here; until then both arrays are null and model_count is 0.
 */
using System;
using BBLangRes;

namespace Lorvotro.BlackBox
{
    public static class ModelInfoManager
    {
        /// <summary>
        /// modelInfo[i] and modelType[i] describe the same model, and both arrays hold model_count
        /// entries, so a valid index runs from 0 to model_count - 1.
        /// </summary>
        public static string[] modelInfo;
        public static string[] modelType;

        public static int model_count = 0;

        public static void modelInfoInit()
        {
            UserControl1 lang = new UserControl1();
            model_count = lang.getModelCount();

            modelInfo = new string[model_count];
            lang.getModelName(ref modelInfo);


            modelType = new string[model_count];
            lang.getModelType(ref modelType);
        }

        public static string getModelNameIdx(int idx)
        {
            return modelInfo[idx];
        }

        /// <summary>
        /// Linear scan where the first match wins; returns an empty string when no type matches or
        /// when modelInfoInit has not run, because the loop then does nothing.
        /// </summary>
        public static string getModelName(string Type)
        {
            string name = "";

            for( int i = 0 ; i < model_count ; i++ )
            {
                if (modelType[i].CompareTo(Type) == 0)
                {
                    name = modelInfo[i];
                    break;
                }
            }
            return name;
        }

        public static string getModelType(string name)
        {
            string type = "";

            for (int i = 0; i < model_count; i++)
            {
                if ( modelInfo[i].CompareTo(name) == 0)
                {
                    type = modelType[i];
                    break;
                }
            }
            return type;
        }
    }
}
