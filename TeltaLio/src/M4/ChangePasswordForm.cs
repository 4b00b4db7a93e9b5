/*
 * Dialog that collects the current password, a new one and its confirmation, and checks them in a
 * fixed order. When every check passes, it keeps the trimmed new password and closes with
 * DialogResult.OK. The caller reads the result through GetPassword after the dialog returns.
 * Cancel closes the dialog without setting OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Nevron.Presentation;
using Nevron.UI.WinForm.Controls;
using Nevron.UI.WinForm.Docking;
using Nevron.Presentation.Docking;

namespace M4
{
	public sealed class ChangePasswordForm : NForm
	{
		private string _sPassword;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private Nevron.UI.WinForm.Controls.NButton btnChange;
		private Nevron.UI.WinForm.Controls.NButton btnCancel;
		private Nevron.UI.WinForm.Controls.NTextBox txtCurPwd;
		private Nevron.UI.WinForm.Controls.NTextBox txtPwd1;
		private Nevron.UI.WinForm.Controls.NTextBox txtPwd2;

		private bool bClose = true;
		private System.ComponentModel.IContainer components = null;
		
		public ChangePasswordForm()
		{
			InitializeComponent();
		}

		#region Properties
		public string GetPassword()
		{
			return _sPassword;
		}

		public void SetPassword(string value)
		{
			_sPassword = value;
		}
		#endregion

		private bool isNumOrEngOrSChar() //패스워드 체크
		{
			// The pattern uses only lookaheads, so it checks neither order nor length. The text
			// needs at least one ASCII letter, two digits anywhere and one of the listed symbols:
			// abc12! matches, while abc1!x fails because it has a single digit.
			System.Text.RegularExpressions.Regex reg1 = new System.Text.RegularExpressions.Regex("((?=.*[a-zA-Z])(?=.*[0-9].*[0-9])(?=.*[\\^$*.\\[\\]{}\\(\\)?\"!@#%&/\\,>.<':;|_~\\-+=]))");
			
			return reg1.IsMatch(this.txtPwd1.Text); 
		}

		private void btnChange_Click(object sender, System.EventArgs e)
		{
			// The branches run top to bottom and stop at the first failure, showing a message and
			// focusing the field to correct. Only the final branch sets DialogResult.
			try
			{
				String strTemp = "";

				if(this.txtCurPwd.Text.Length == 0)
				{
					MessageBox.Show("현재 비밀번호를 입력하십시오", "Password Change", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					this.txtCurPwd.Focus();
				}
				else if(Properties.Settings.Default.Password != this.txtCurPwd.Text.Trim())
				{
					// Reached when the trimmed current-password input differs from the value
					// stored in the application settings.
					MessageBox.Show("현재 비밀번호가 틀립니다", "Password Change", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					this.txtCurPwd.Focus();
				}
				else if(this.txtPwd1.Text.Length == 0)
				{
					MessageBox.Show("변경 비밀번호를 입력하십시오", "Password Change", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					this.txtPwd1.Focus();
				}
				else if(this.txtPwd2.Text.Length == 0)
				{
					MessageBox.Show("변경 비밀번호 확인을 입력하십시오", "Password Change", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					this.txtPwd2.Focus();
				}
				else if(!isNumOrEngOrSChar())
				{
					MessageBox.Show("6자리 이상 16자리 이하 영문, 숫자, 특수문자를 포함하여야 합니다.", "Password Change", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					this.txtPwd1.Focus();
					return;
				}
				else if(!this.txtPwd1.Text.Equals(this.txtPwd2.Text))
				{
					strTemp = strTemp + "변경 비밀번호와 변경 비밀번호 확인의 입력이 불일치 합니다";
					MessageBox.Show(strTemp, "Password Change", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					this.txtPwd1.Focus();
					return;
				}
				else if(this.txtPwd1.Text.Length < 6 || this.txtPwd1.Text.Length > 16)
				{
					// The length limits apply to the untrimmed new password and are checked only
					// after the pattern and the confirmation match.
					MessageBox.Show("비밀번호는 6자리 이상 16자리 이하만 사용 가능합니다.", "Password Change", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					this.txtPwd1.Focus();
					return;
				}
				else
				{
                    // The trimmed value is what GetPassword returns, and assigning DialogResult
                    // closes the modal dialog.
                    SetPassword(this.txtPwd1.Text.Trim());
                    DialogResult = DialogResult.OK;
				}
			}
			catch (Exception err)
			{
                MessageBox.Show(err.Message, "PwdForm", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			bClose = false;
			this.Close();
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordForm));
			this.label41 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnChange = new Nevron.UI.WinForm.Controls.NButton();
			this.btnCancel = new Nevron.UI.WinForm.Controls.NButton();
			this.txtCurPwd = new Nevron.UI.WinForm.Controls.NTextBox();
			this.txtPwd1 = new Nevron.UI.WinForm.Controls.NTextBox();
			this.txtPwd2 = new Nevron.UI.WinForm.Controls.NTextBox();
			this.SuspendLayout();
			// 
			// label41
			// 
			this.label41.AutoSize = true;
			this.label41.Location = new System.Drawing.Point(33, 103);
			this.label41.Name = "label41";
			this.label41.Size = new System.Drawing.Size(77, 12);
			this.label41.TabIndex = 10;
			this.label41.Text = "패스워드 확인";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(57, 73);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(53, 12);
			this.label3.TabIndex = 9;
			this.label3.Text = "변경 비번";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(57, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(53, 12);
			this.label2.TabIndex = 8;
			this.label2.Text = "현재 비번";
			// 
			// btnChange
			// 
			this.btnChange.Location = new System.Drawing.Point(62, 146);
			this.btnChange.Name = "btnChange";
			this.btnChange.Size = new System.Drawing.Size(63, 23);
			this.btnChange.TabIndex = 16;
			this.btnChange.Text = "변경";
			this.btnChange.UseVisualStyleBackColor = false;
			this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(168, 145);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(63, 23);
			this.btnCancel.TabIndex = 17;
			this.btnCancel.Text = "취소";
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// txtCurPwd
			// 
			this.txtCurPwd.Location = new System.Drawing.Point(131, 38);
			this.txtCurPwd.Name = "txtCurPwd";
			this.txtCurPwd.PasswordChar = '*';
			this.txtCurPwd.Size = new System.Drawing.Size(100, 19);
			this.txtCurPwd.TabIndex = 18;
			// 
			// txtPwd1
			// 
			this.txtPwd1.Location = new System.Drawing.Point(131, 66);
			this.txtPwd1.Name = "txtPwd1";
			this.txtPwd1.PasswordChar = '*';
			this.txtPwd1.Size = new System.Drawing.Size(100, 19);
			this.txtPwd1.TabIndex = 19;
			// 
			// txtPwd2
			// 
			this.txtPwd2.Location = new System.Drawing.Point(131, 96);
			this.txtPwd2.Name = "txtPwd2";
			this.txtPwd2.PasswordChar = '*';
			this.txtPwd2.Size = new System.Drawing.Size(100, 19);
			this.txtPwd2.TabIndex = 20;
			// 
			// ChangePasswordForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 188);
			this.Controls.Add(this.txtPwd2);
			this.Controls.Add(this.txtPwd1);
			this.Controls.Add(this.txtCurPwd);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnChange);
			this.Controls.Add(this.label41);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PwdForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "비번변경";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
