/*
 * A table row for ad statistics, laid out in six columns whose widths are percentages of the game
 * width taken from rateArr. initTitle writes the cnArr headers, and initList writes one data row
 * from a dictionary keyed by keyArr. Each row sits on a full-width background sprite.
 */
using JaltaBex;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace JaltaBex
{
    public class GameList:JaltaBexUILayer
    {
        public string[] keyArr = new string[] { "name", "show", "reqAdsCnt", "showAdsCnt", "ckAdsCnt", "ckAdsRate"};
        public string[] cnArr = new string[] { "名称", "是否展示", "请求量", "展示量", "点击量", "点击率" };
        public int[] rateArr = new int[] { 25,15,15,15,15,15 };

        public void initList(Dictionary<string, object> dict, int bg)
        {
            float tw = JaltaBexGame.gameWidth;
            JaltaBexSprite bgImg = new JaltaBexSprite("bg" + bg);
            bgImg.width = tw;
            bgImg.x = tw / 2;
            this.addChild(bgImg);

            float curW = 0;
            for (int i = 0; i < this.rateArr.Length; i++)
            {
                string key = this.keyArr[i];
                // Each text is centered in its column. With gameWidth 800, the first column is 200
                // wide at x 100 and the second is 120 wide at x 260.
                float wRate = tw * rateArr[i] / 100;
                float posx = wRate / 2 + curW;
                curW += wRate;

                if(i < this.rateArr.Length - 1)
                {
                    string text = "";
                    if(i == 0)
                    {
                        // The name value must be a string; other columns are shown with ToString.
                        text = (string)dict[key];
                    }
                    else
                    {
                        text = dict[key].ToString();
                    }

                    this.createText(text, posx, Color.White);
                }
                else
                {
                    // The last column is computed as ckAdsCnt / showAdsCnt * 100 with one decimal,
                    // e.g. 3 of 200 gives 1.5, and 0 when showAdsCnt is 0. Both values must be
                    // boxed ints.
                    int reqCnt = (int)dict[this.keyArr[3]];
                    int ckCnt = (int)dict[this.keyArr[4]];
                    string str = JaltaBexUtils.toFloatStr(reqCnt == 0 ? 0 : (float)ckCnt / reqCnt * 100, 1);
                    this.createText(str, posx, MCF.bgColor);
                }
            }
        }

        private void createText(string text, float posX, Color color)
        {
            JaltaBexText txtF = new JaltaBexText(text);
            txtF.fontSize = 15;
            txtF.x = posX;
            txtF.fontColor = color;
            txtF.text = text;
            this.addChild(txtF);
        }

        public void initTitle()
        {
            float tw = JaltaBexGame.gameWidth;
            JaltaBexSprite bgImg = new JaltaBexSprite("bg1");
            bgImg.width = tw;
            bgImg.x = tw / 2;
            this.addChild(bgImg);

            float curW = 0;
            // cnArr and rateArr share indexes, so each header lines up with initList's columns.
            for (int i = 0; i < this.cnArr.Length; i++)
            {
                string key = this.cnArr[i];
                float wRate = tw * rateArr[i] / 100;
                float posx = wRate / 2 + curW;
                curW += wRate;
                this.createText(key, posx, MCF.bgColor);
            }
        }
    }
}
