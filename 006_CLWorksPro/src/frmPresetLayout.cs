using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using KeyPad;
using CL_Works_Pro.Properties;
using AlteVik;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    public partial class frmPresetLayout : Form
    {
        /// <summary>
        /// Read by the caller after the dialog closes with OK. It keeps its previous value if
        /// neither Fixed nor Free is checked, or if the Free values match no listed pair.
        /// </summary>
        public MergyFigure m_Figure { get; private set; }
        /// <summary>
        /// Keyed by radio button Name. Values are (width, height) in keys, for example rdo2by3
        /// gives Size(2, 3).
        /// </summary>
        private Dictionary<string, Size> m_dicMergeFigureInfo = new Dictionary<string, Size>();

        /// <summary>
        /// 생성자
        /// </summary>
        public frmPresetLayout()
        {                        
            InitializeComponent();
            LoadCaption();
            // Runs after InitializeComponent because the radio buttons must exist before their
            // Name values can be used as keys.
            MakeMergeFigureInfoDic();
            SetDefaultPictureToPictureBox();
        }

        /// <summary>
        /// 화면에 표시될 문자들을 설정함
        /// </summary>
        private void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.KeyPadForm,
            "btnPresetLayoutMerge", "Preset Layout Merge");

            AppFunctions.SetCaption(AppDefines.AppCaptionCategory.KeyPadForm, this);
        }

        /// <summary>
        /// 사용자가 Radio Button을 선택했을 때 넘겨줄 Size 정보를 key-value로 저장
        /// </summary>
        private void MakeMergeFigureInfoDic()
        {
            m_dicMergeFigureInfo.Add(rdo1by1.Name, new Size(1, 1)); 
            m_dicMergeFigureInfo.Add(rdo1by2.Name, new Size(1, 2)); 
            m_dicMergeFigureInfo.Add(rdo2by1.Name, new Size(2, 1)); 
            m_dicMergeFigureInfo.Add(rdo2by2.Name, new Size(2, 2)); 
            m_dicMergeFigureInfo.Add(rdo2by3.Name, new Size(2, 3));
        }

        /// <summary>
        /// Default 사이즈에 해당하는 Dialog 이미지를 Picture Box에 보여줌
        /// </summary>
        private void SetDefaultPictureToPictureBox()
        {
            // Matches the designer defaults: rdo1by1 is checked and both numerics start at 1.
            picPresetImage.Image = Resources._1x1;
            picPresetImage.SizeMode = PictureBoxSizeMode.StretchImage;
        }

        /// <summary>
        /// Preset A, B에 해당하는 라디오 버튼을 선택했을 때 발생하는 이벤트
        /// 한쪽의 라디오 버튼을 선택하면 다른 쪽의 라디오 버튼은 disable 처리함.
        /// </summary>
        /// <param name="sender">RadioButton</param>
        /// <param name="ea">EventArgs</param>
        private void PresetRadioButton_Click(object sender, EventArgs ea)
        {
            // Enabling runs before disabling in each branch. Only the checked mode's group ends up
            // enabled.
            if (sender is RadioButton)
            {
                //Fixed 라디오 버튼이 체크되면 Fixed 버튼 집합은 Enable, Free 버튼 집합은 Disable 함
                if (rdoFixed.Checked)
                {
                    SetFixedMenuEnable(true);
                    SetFreeMenuEnable(false);
                }
                //Free 라디오 버튼이 체크되면 Fixed 버튼 집합은 Disable, Free 버튼 집합은 Enable 함
                else if (rdoFree.Checked)
                {
                    SetFreeMenuEnable(true);
                    SetFixedMenuEnable(false);
                }
            }
        }

        /// <summary>
        /// Fixed에 속한 라디오 버튼을 선택했을 때 발생하는 이벤트
        /// 라디오 버튼에 해당하는 다이얼로그 이미지를 보여줌
        /// </summary>
        /// <param name="sender">RadioButton</param>
        /// <param name="ea">EventArgs</param>
        private void FixedRadioButton_Click(object sender, EventArgs ea)
        {
            RadioButton radio = sender as RadioButton;

            if (radio != null)
            {
                // Clicks on Fixed buttons change the preview only while Fixed mode is selected.
                if (rdoFixed.Checked)
                {
                    ShowPictureByRadioButton(radio.Checked);
                }
            }
        }

        /// <summary>
        /// 체크된 라디오 버튼의 상태를 매개변수(IsChecked)로 받아
        /// IsChecked가 true이면 체크된 라디오 버튼의 다이얼로그 이미지를 보이고
        /// IsChecked가 false이면 체크되지 않은 라디오 버튼 중 처음 것의 다이얼로그 이미지를 보여줌
        /// </summary>
        /// <param name="IsChecked">true = 체크됨, false = 체크안됨</param>
        private void ShowPictureByRadioButton(bool IsChecked)
        {
            // With IsChecked true, the first checked button in this order sets the image. With
            // false, the first unchecked one does, so 1x1 wins unless it is checked.
            if (rdo1by1.Checked == IsChecked)
            {
                picPresetImage.Image = Resources._1x1;
            }
            else if (rdo1by2.Checked == IsChecked)
            {
                picPresetImage.Image = Resources._1x2;
            }
            else if (rdo2by1.Checked == IsChecked)
            {
                picPresetImage.Image = Resources._2x1;
            }
            else if (rdo2by2.Checked == IsChecked)
            {
                picPresetImage.Image = Resources._2x2;
            }
            else if (rdo2by3.Checked == IsChecked)
            {
                // rdo2by3 displays as "3x2" and uses the _3x2 image.
                picPresetImage.Image = Resources._3x2;
            }

            picPresetImage.SizeMode = PictureBoxSizeMode.StretchImage;
        }

        /// <summary>
        /// Fixed에 속한 버튼들에 대해 Enable, Disable 처리
        /// </summary>
        /// <param name="blEnable"></param>
        private void SetFixedMenuEnable(bool blEnable)
        {
            // rdo1by1 is not listed, so it stays enabled in both modes.
            rdo1by2.Enabled = blEnable;
            rdo2by1.Enabled = blEnable;
            rdo2by2.Enabled = blEnable;
            rdo2by3.Enabled = blEnable;
        }

        /// <summary>
        /// Free에 속한 버튼들에 대해 Enable, Disable 처리
        /// </summary>
        /// <param name="blEnable"></param>
        private void SetFreeMenuEnable(bool blEnable)
        {
            numHeight.Enabled = blEnable;
            numWidth.Enabled = blEnable;
        }

        /// <summary>
        /// Numeric의 값이 바뀌었을 때 발생하는 이벤트
        /// </summary>
        /// <param name="sender">NumericUpDown</param>
        /// <param name="e">EventArgs</param>
        private void Numeric_ValueChanged(object sender, EventArgs e)
        {
            if (sender is NumericUpDown)
            {
                if (rdoFree.Checked)
                {
                    // Only the control the user is editing sets the other control's limits. When
                    // line 239 changes numWidth in code, this handler runs again, but numHeight
                    // still has focus, so it does not recurse into the width limits.
                    if (numWidth.Focused)
                    {
                        LimitHeightNumericMaxValueByWidth(numWidth.Value);
                    }
                    else if (numHeight.Focused)
                    {
                        LimitWidthNumericMaxValueByHeight(numHeight.Value);
                    }

                    ShowPictureByNumericValue(numWidth.Value, numHeight.Value);
                }
            }
        }

        /// <summary>
        /// Width에 해당하는 Numeric의 값을 넘겨쥬면 
        /// Height에 해당하는 Numeric의 최대치를 제한함.
        /// 의도는 Monitor의 특성상(K966은 최대 3, 나머지는 2) 
        /// Width가 1이면 Height의 최대치를 2까지 가능하도록 하고
        /// Width가 2이면 Height의 최대치를 3까지 가능하도록 하여 
        /// 가로로 너무 길게 합병되는 셋팅을 제한하려는 의도임.
        /// </summary>
        /// <param name="decWidth">Width에 해당하는 Numeric의 Value</param>
        private void LimitHeightNumericMaxValueByWidth(decimal decWidth)
        {
            if (decWidth > 0)
            {
                // Widths other than 1 or 2 leave the height limits unchanged. The designer bounds
                // numWidth to 1..2.
                if (decWidth == 1)
                {
                    numHeight.Minimum = 1;
                    numHeight.Maximum = 2;
                }
                else if (decWidth == 2)
                {
                    numHeight.Minimum = 1;
                    numHeight.Maximum = 3;
                }
            }
        }

        /// <summary>
        /// Height에 해당하는 Numeric의 값을 넘겨쥬면 
        /// Width에 해당하는 Numeric의 최대치를 제한함.
        /// 의도는 Monitor의 특성상(K966은 최대 3, 나머지는 2) 
        /// Heigth가 1이면 Width의 최대치를 2까지 가능하도록 하고
        /// Heigth가 2이면 Width의 최대치를 2까지 가능하도록 하고
        /// Heigth가 3이면 Width를 2로 고정하려는 의도임.
        /// </summary>
        /// <param name="decHeight"></param>
        private void LimitWidthNumericMaxValueByHeight(decimal decHeight)
        {
            if (decHeight > 0)
            {
                // Heights 1 and 2 give the same width range. They are separate branches so each
                // height case stays visible.
                if (decHeight == 1)
                {
                    numWidth.Minimum = 1;
                    numWidth.Maximum = 2;
                }
                else if (decHeight == 2)
                {
                    numWidth.Minimum = 1;
                    numWidth.Maximum = 2;
                }
                else if (decHeight == 3)
                {
                    // Height 3 allows only width 2, the 2x3 shape. Minimum and Maximum are both
                    // set to 2 and Value is set to 2, so width is held at 2.
                    numWidth.Minimum = 2;
                    numWidth.Maximum = 2;
                    numWidth.Value = 2;
                }
            }
        }

        /// <summary>
        /// Numeric의 값을 받아 Picture Box의 Image를 보여줌.
        /// 이 때 추후 다이얼로그 이미지의 확장성을 위해 
        /// 각각 Numeric에 대해 1값이 넘어올 경우와 2값이 넘어올 경우를 
        /// 비교해서 보여주는 방식으로 제어함.
        /// </summary>
        /// <param name="decWidth">Width에 해당하는 Numeric의 Value</param>
        /// <param name="decHeight">Height에 해당하는 Numeric의 Value</param>
        private void ShowPictureByNumericValue(decimal decWidth, decimal decHeight)
        {
            // The preview is left unchanged unless both values are positive.
            if (decWidth > 0 && decHeight > 0 &&
                decWidth > 0 && decHeight > 0)
            {
                if (decWidth == 1 && decHeight == 1)
                {
                    picPresetImage.Image = Resources._1x1;
                }
                else if (decWidth == 1 && decHeight == 2)
                {
                    // In Free mode, width 1 by height 2 shows _2x1 and becomes DNxN. Width 2 by
                    // height 1 shows _1x2 and becomes NxDN.
                    picPresetImage.Image = Resources._2x1;
                }
                else if (decWidth == 2 && decHeight == 1)
                {
                    picPresetImage.Image = Resources._1x2;
                }
                else if (decWidth == 2 && decHeight == 2)
                {
                    picPresetImage.Image = Resources._2x2;
                }
                else if (decWidth == 2 && decHeight == 3)
                {
                    picPresetImage.Image = Resources._3x2;
                }
                else
                {
                    // Any pair not listed clears the preview rather than keeping the last image.
                    picPresetImage.Image = null;
                }

                picPresetImage.SizeMode = PictureBoxSizeMode.StretchImage;
            }
        }

        /// <summary>
        /// OK 버튼 클릭 이벤트.
        /// 선택한 라디오 버튼 또는 Numeric의 값에 따라 셋팅되는 합병 형태가 다름.
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">EventArgs</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            
            // btnOK has DialogResult.OK in the designer, so the dialog closes with OK even when
            // neither branch sets m_Figure.
            if (rdoFixed.Checked)
            {
                DoSetSizeBySelectedRadioButton();
            }
            else if (rdoFree.Checked)
            {
                // The cast drops fractions. The designer leaves DecimalPlaces at its default of 0,
                // so the values are whole numbers.
                DoSetMergeFigureByNumericValue((int)numWidth.Value, (int)numHeight.Value);
            }
        }

        /// <summary>
        /// Free 설정에 해당하는 Numeric의 수치 값에 해당하는 합병 형태를 셋팅
        /// </summary>
        /// <param name="nWidth">Width에 해당하는 숫자</param>
        /// <param name="nHeight">Height에 해당하는 숫자</param>
        private void DoSetMergeFigureByNumericValue(int nWidth, int nHeight)
        {
            if (nWidth == 1 && nHeight == 1)
            {
                m_Figure = MergyFigure.NxN;
            }
            else if (nWidth == 1 && nHeight == 2)
            {
                m_Figure = MergyFigure.DNxN;
            }
            else if (nWidth == 2 && nHeight == 1)
            {
                m_Figure = MergyFigure.NxDN;
            }
            else if (nWidth == 2 && nHeight == 2)
            {
                m_Figure = MergyFigure.DNxDN;
            }
            else if (nWidth == 2 && nHeight == 3)
            {
                m_Figure = MergyFigure.TNxDN;
            }
        }

        /// <summary>
        /// Fixed 설정에 해당하는 라디오 버튼에 따라 합병 형태를 셋팅 
        /// </summary>
        private void DoSetSizeBySelectedRadioButton()
        {
            if (rdo1by1.Checked)
            {
                m_Figure = MergyFigure.NxN;
            }
            else if (rdo1by2.Checked)
            {
                // In Fixed mode, rdo1by2 becomes NxDN and rdo2by1 becomes DNxN, the same figures
                // as the Free pairs (2,1) and (1,2).
                m_Figure = MergyFigure.NxDN;
            }
            else if (rdo2by1.Checked)
            {
                m_Figure = MergyFigure.DNxN;
            }
            else if (rdo2by2.Checked)
            {
                m_Figure = MergyFigure.DNxDN;
            }
            else if (rdo2by3.Checked)
            {
                m_Figure = MergyFigure.TNxDN;
            }                        
        }

        /// <summary>
        /// Radio Button 이름에 해당하는 Size 정보를 반환
        /// </summary>
        private Size GetSizeBySelectedRadioButton(string strRadioName)
        {
            // An unknown name returns a 0x0 size rather than throwing.
            Size retSize = new Size(0,0);
            if (m_dicMergeFigureInfo.ContainsKey(strRadioName))
            {
                retSize = m_dicMergeFigureInfo[strRadioName];
            }
            return retSize;
        }
    }
}
