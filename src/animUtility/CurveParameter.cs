/*
 * Holds the tuning values read by the Back and Elastic curves in CurveUtility. The copy
 * constructor copies all four values, then recomputes ElasticS from ElasticA and ElasticP.
 */
using System;
using UnityEngine;

namespace animUtility
{
    public class CurveParameter
    {
        public float BackS = 1.70158f;
        public float ElasticA = 1;
        public float ElasticP = 0.45f;
        public float ElasticS = 0.1125f;

        public CurveParameter()
        {

        }

        public CurveParameter(CurveParameter curveParameter)
        {
            BackS = curveParameter.BackS;
            ElasticA = curveParameter.ElasticA;
            ElasticP = curveParameter.ElasticP;
            ElasticS = curveParameter.ElasticS;

            CalculateElasticParameter();
        }

        /// <summary>
        /// An amplitude below 1 is raised to 1 with S = P/4; otherwise S = P/(2π)·asin(1/A). The
        /// defaults A = 1 and P = 0.45 give asin(1) = π/2 and S = 0.1125.
        /// </summary>
        public void CalculateElasticParameter()
        {
            if (ElasticA < 1)
            {
                ElasticA = 1;
                ElasticS = ElasticP / 4;
            }
            else
                ElasticS = ElasticP / (2 * Mathf.PI) * (float)Math.Asin(1 / ElasticA);
        }
    }
}
