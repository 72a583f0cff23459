/*
 * Edits which groups one member belongs to; the member's ID is passed to the constructor. The
 * constructor fills three tables from the database. _Table holds the groups the member is already
 * in and is shown in lb1. csoportok holds the groups the member can join and is shown in lb2.
 * tagok holds the member's own row, whose name titles the form. The "<" button inserts a
 * csoporttagok row through its adapter, and ">" deletes one with a direct command. After either
 * change, _Table is refilled and tagsag_Load resets which buttons are enabled.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;


namespace VALNODEX
{
	public class tagsag : System.Windows.Forms.Form
	{
		private System.Data.SqlClient.SqlConnection sqlConnection1;
		private dstagsag dstagsag1;
		private System.Data.SqlClient.SqlCommand sqlSelectCommand1;
		private System.Data.SqlClient.SqlDataAdapter sqlDataAdapter_tagsag;
		private System.Windows.Forms.Button bezar;
		private System.Data.SqlClient.SqlDataAdapter sqlDataAdapter_csoportok;
		private System.Data.SqlClient.SqlCommand sqlSelectCommand2;
		private System.Data.SqlClient.SqlCommand sqlInsertCommand1;
		private System.Data.SqlClient.SqlCommand sqlUpdateCommand1;
		private System.Data.SqlClient.SqlCommand sqlDeleteCommand1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.ListBox lb1;
		private System.Windows.Forms.ListBox lb2;
		private System.Windows.Forms.Label IDlabel;
		private System.Data.SqlClient.SqlCommand sqlSelectCommand3;
		private System.Data.SqlClient.SqlCommand sqlInsertCommand2;
		private System.Data.SqlClient.SqlCommand sqlUpdateCommand2;
		private System.Data.SqlClient.SqlCommand sqlDeleteCommand2;
		private System.Data.SqlClient.SqlDataAdapter sqlDataAdapter_csoporttagok;
		private System.Data.SqlClient.SqlCommand sqlSelectCommand4;
		private System.Data.SqlClient.SqlCommand sqlInsertCommand3;
		private System.Data.SqlClient.SqlCommand sqlUpdateCommand3;
		private System.Data.SqlClient.SqlCommand sqlDeleteCommand3;
		private System.Data.SqlClient.SqlDataAdapter sqlDataAdapter_lista;
		private System.Windows.Forms.Label csop;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public tagsag(string ID)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The designer's connection string is replaced by the one from dbconfig. The
			// connection is closed first because ConnectionString cannot be changed while it is
			// open.
			dbconfig s = new dbconfig();
			sqlConnection1.Close();
			sqlConnection1.ConnectionString=s.connection_string;
			sqlConnection1.Open();
			IDlabel.Text=ID;
			dstagsag1.Clear();
			// The same ID drives two queries: the member's groups, through csoporttagok.CSID, and
			// the member's own tagok row.
			sqlDataAdapter_tagsag.SelectCommand.Parameters["@ID"].Value=ID;
			sqlDataAdapter_tagsag.Fill(dstagsag1);
			sqlDataAdapter_csoportok.Fill(dstagsag1);
			sqlDataAdapter_lista.SelectCommand.Parameters["@ID"].Value=ID;
			sqlDataAdapter_lista.Fill(dstagsag1);
			// If lista returned no row for this ID, Rows[0] throws.
			csop.Text = (String)dstagsag1.tagok.Rows[0]["Nev"]+csop.Text;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				sqlConnection1.Close();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			this.bezar = new System.Windows.Forms.Button();
			this.IDlabel = new System.Windows.Forms.Label();
			this.lb1 = new System.Windows.Forms.ListBox();
			this.dstagsag1 = new dstagsag();
			this.lb2 = new System.Windows.Forms.ListBox();
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.sqlDataAdapter_tagsag = new System.Data.SqlClient.SqlDataAdapter();
			this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlDataAdapter_csoportok = new System.Data.SqlClient.SqlDataAdapter();
			this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
			this.sqlSelectCommand2 = new System.Data.SqlClient.SqlCommand();
			this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.sqlSelectCommand3 = new System.Data.SqlClient.SqlCommand();
			this.sqlInsertCommand2 = new System.Data.SqlClient.SqlCommand();
			this.sqlUpdateCommand2 = new System.Data.SqlClient.SqlCommand();
			this.sqlDeleteCommand2 = new System.Data.SqlClient.SqlCommand();
			this.sqlDataAdapter_csoporttagok = new System.Data.SqlClient.SqlDataAdapter();
			this.sqlSelectCommand4 = new System.Data.SqlClient.SqlCommand();
			this.sqlInsertCommand3 = new System.Data.SqlClient.SqlCommand();
			this.sqlUpdateCommand3 = new System.Data.SqlClient.SqlCommand();
			this.sqlDeleteCommand3 = new System.Data.SqlClient.SqlCommand();
			this.sqlDataAdapter_lista = new System.Data.SqlClient.SqlDataAdapter();
			this.csop = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dstagsag1)).BeginInit();
			this.SuspendLayout();
			// 
			// bezar
			// 
			this.bezar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bezar.Location = new System.Drawing.Point(120, 344);
			this.bezar.Name = "bezar";
			this.bezar.Size = new System.Drawing.Size(160, 23);
			this.bezar.TabIndex = 2;
			this.bezar.Text = "&Bezárás";
			this.bezar.Click += new System.EventHandler(this.bezaras_Click);
			// 
			// IDlabel
			// 
			this.IDlabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.IDlabel.Location = new System.Drawing.Point(336, 360);
			this.IDlabel.Name = "IDlabel";
			this.IDlabel.Size = new System.Drawing.Size(64, 23);
			this.IDlabel.TabIndex = 1;
			this.IDlabel.Text = "label1";
			// 
			// lb1
			// 
			this.lb1.DataSource = this.dstagsag1._Table;
			this.lb1.DisplayMember = "Nev";
			this.lb1.Location = new System.Drawing.Point(0, 32);
			this.lb1.Name = "lb1";
			this.lb1.Size = new System.Drawing.Size(192, 290);
			this.lb1.TabIndex = 0;
			// 
			// dstagsag1
			// 
			this.dstagsag1.DataSetName = "dstagsag";
			this.dstagsag1.Locale = new System.Globalization.CultureInfo("hu-HU");
			// 
			// lb2
			// 
			this.lb2.DataSource = this.dstagsag1.csoportok;
			this.lb2.DisplayMember = "Nev";
			this.lb2.Location = new System.Drawing.Point(208, 32);
			this.lb2.Name = "lb2";
			this.lb2.Size = new System.Drawing.Size(192, 290);
			this.lb2.TabIndex = 1;
			// 
			// sqlConnection1
			// 
			this.sqlConnection1.ConnectionString = "workstation id=WORKSTATION1;packet size=4096;user id=sa;integrated security=SSPI;data s" +
				"ource=SERVER;persist security info=True;initial catalog=VALNODEX";
			// 
			// sqlDataAdapter_tagsag
			// 
			this.sqlDataAdapter_tagsag.SelectCommand = this.sqlSelectCommand1;
			// 
			// sqlSelectCommand1
			// 
			this.sqlSelectCommand1.CommandText = "SELECT Nev, ID FROM tagok WHERE (ID IN (SELECT CSID FROM csoporttagok WHERE (ID" +
				" = @ID)))";
			this.sqlSelectCommand1.Connection = this.sqlConnection1;
			this.sqlSelectCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, 0, 0, "", System.Data.DataRowVersion.Current, false, ((object)("27")), "", "", ""));
			// 
			// sqlDataAdapter_csoportok
			// 
			this.sqlDataAdapter_csoportok.DeleteCommand = this.sqlDeleteCommand1;
			this.sqlDataAdapter_csoportok.InsertCommand = this.sqlInsertCommand1;
			this.sqlDataAdapter_csoportok.SelectCommand = this.sqlSelectCommand2;
			this.sqlDataAdapter_csoportok.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                                                                                                               new System.Data.Common.DataTableMapping("Table", "csoportok", new System.Data.Common.DataColumnMapping[] {
                                                                                                                                                                                                                    new System.Data.Common.DataColumnMapping("Nev", "Nev"),
                                                                                                                                                                                                                    new System.Data.Common.DataColumnMapping("ID", "ID")})});
			this.sqlDataAdapter_csoportok.UpdateCommand = this.sqlUpdateCommand1;
			// 
			// sqlDeleteCommand1
			// 
			this.sqlDeleteCommand1.CommandText = @"DELETE FROM tagok WHERE (ID = @Original_ID) AND (Nev = @Original_Nev)";
			this.sqlDeleteCommand1.Connection = this.sqlConnection1;
			this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_ID", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, 0, 0, "ID", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_Nev", System.Data.SqlDbType.VarChar, 50, System.Data.ParameterDirection.Input, 0, 0, "Nev", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			// 
			// sqlInsertCommand1
			// 
			this.sqlInsertCommand1.CommandText = "INSERT INTO tagok(Nev) VALUES (@Nev); SELECT Nev, ID FROM tagok WHERE (ID = @@IDE" +
				"NTITY)";
			this.sqlInsertCommand1.Connection = this.sqlConnection1;
			this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Nev", System.Data.SqlDbType.VarChar, 50, "Nev"));
			// 
			// sqlSelectCommand2
			// 
			this.sqlSelectCommand2.CommandText = "SELECT Nev, ID FROM tagok WHERE (Tipus = 0) AND (letrehozva = torolve)";
			this.sqlSelectCommand2.Connection = this.sqlConnection1;
			// 
			// sqlUpdateCommand1
			// 
			this.sqlUpdateCommand1.CommandText = @"UPDATE tagok SET Nev = @Nev WHERE (ID = @Original_ID) AND (Nev = @Original_Nev); SELECT Nev, ID FROM tagok WHERE (ID = @ID)";
			this.sqlUpdateCommand1.Connection = this.sqlConnection1;
			this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Nev", System.Data.SqlDbType.VarChar, 50, "Nev"));
			this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_ID", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, 0, 0, "ID", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_Nev", System.Data.SqlDbType.VarChar, 50, System.Data.ParameterDirection.Input, 0, 0, "Nev", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int, 4, "ID"));
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(192, 104);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(16, 23);
			this.button1.TabIndex = 6;
			this.button1.Text = "<";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(192, 136);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(16, 23);
			this.button2.TabIndex = 7;
			this.button2.Text = ">";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// sqlSelectCommand3
			// 
			this.sqlSelectCommand3.CommandText = "SELECT RID, CSID, ID FROM csoporttagok";
			this.sqlSelectCommand3.Connection = this.sqlConnection1;
			// 
			// sqlInsertCommand2
			// 
			this.sqlInsertCommand2.CommandText = "INSERT INTO csoporttagok(CSID, ID) VALUES (@CSID, @ID); SELECT RID, CSID, ID FRO" +
				"M csoporttagok WHERE (RID = @@IDENTITY)";
			this.sqlInsertCommand2.Connection = this.sqlConnection1;
			this.sqlInsertCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CSID", System.Data.SqlDbType.Int, 4, "CSID"));
			this.sqlInsertCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int, 4, "ID"));
			// 
			// sqlUpdateCommand2
			// 
			this.sqlUpdateCommand2.CommandText = @"UPDATE csoporttagok SET CSID = @CSID, ID = @ID WHERE (RID = @Original_RID) AND (CSID = @Original_CSID) AND (ID = @Original_ID); SELECT RID, CSID, ID FROM csoporttagok WHERE (RID = @RID)";
			this.sqlUpdateCommand2.Connection = this.sqlConnection1;
			this.sqlUpdateCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CSID", System.Data.SqlDbType.Int, 4, "CSID"));
			this.sqlUpdateCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int, 4, "ID"));
			this.sqlUpdateCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_RID", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, 0, 0, "RID", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlUpdateCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_CSID", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, 0, 0, "CSID", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlUpdateCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_ID", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, 0, 0, "ID", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlUpdateCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RID", System.Data.SqlDbType.Int, 4, "RID"));
			// 
			// sqlDeleteCommand2
			// 
			this.sqlDeleteCommand2.CommandText = "DELETE FROM csoporttagok WHERE (RID = @Original_RID) AND (CSID = @Original_CSID)" +
				" AND (ID = @Original_ID)";
			this.sqlDeleteCommand2.Connection = this.sqlConnection1;
			this.sqlDeleteCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_RID", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, 0, 0, "RID", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlDeleteCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_CSID", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, 0, 0, "CSID", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlDeleteCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_ID", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, 0, 0, "ID", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			// 
			// sqlDataAdapter_csoporttagok
			// 
			this.sqlDataAdapter_csoporttagok.DeleteCommand = this.sqlDeleteCommand2;
			this.sqlDataAdapter_csoporttagok.InsertCommand = this.sqlInsertCommand2;
			this.sqlDataAdapter_csoporttagok.SelectCommand = this.sqlSelectCommand3;
			this.sqlDataAdapter_csoporttagok.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                                                                                                                 new System.Data.Common.DataTableMapping("Table", "csoporttagok", new System.Data.Common.DataColumnMapping[] {
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("RID", "RID"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("CSID", "CSID"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("ID", "ID")})});
			this.sqlDataAdapter_csoporttagok.UpdateCommand = this.sqlUpdateCommand2;
			// 
			// sqlSelectCommand4
			// 
			this.sqlSelectCommand4.CommandText = "SELECT Nev FROM tagok WHERE (ID = @id)";
			this.sqlSelectCommand4.Connection = this.sqlConnection1;
			this.sqlSelectCommand4.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id", System.Data.SqlDbType.Int, 4, "ID"));
			// 
			// sqlInsertCommand3
			// 
			this.sqlInsertCommand3.CommandText = "INSERT INTO tagok(Tipus, Nev, email, cim, Telefon, letrehozva, torolve) VALUES (" +
				"@Tipus, @Nev, @email, @cim, @Telefon, @letrehozva, @torolve); SELECT ID, Tipus, N" +
				"ev, email, cim, Telefon, letrehozva, torolve FROM tagok WHERE (ID = @@IDENTITY)";
			this.sqlInsertCommand3.Connection = this.sqlConnection1;
			this.sqlInsertCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Tipus", System.Data.SqlDbType.Int, 4, "Tipus"));
			this.sqlInsertCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Nev", System.Data.SqlDbType.VarChar, 50, "Nev"));
			this.sqlInsertCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@email", System.Data.SqlDbType.VarChar, 50, "email"));
			this.sqlInsertCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@cim", System.Data.SqlDbType.VarChar, 100, "cim"));
			this.sqlInsertCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Telefon", System.Data.SqlDbType.VarChar, 50, "Telefon"));
			this.sqlInsertCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@letrehozva", System.Data.SqlDbType.DateTime, 8, "letrehozva"));
			this.sqlInsertCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@torolve", System.Data.SqlDbType.DateTime, 8, "torolve"));
			// 
			// sqlUpdateCommand3
			// 
			this.sqlUpdateCommand3.CommandText = "UPDATE tagok SET Tipus = @Tipus, Nev = @Nev, email = @email, cim = @cim, Telefon" +
				" = @Telefon, letrehozva = @letrehozva, torolve = @torolve WHERE (ID = @Original_" +
				"ID) AND (Nev = @Original_Nev) AND (Telefon = @Original_Telefon OR @Original_Tel" +
				"efon IS NULL AND Telefon IS NULL) AND (Tipus = @Original_Tipus) AND (cim = @Origi" +
				"nal_cim OR @Original_cim IS NULL AND cim IS NULL) AND (email = @Original_email O" +
				"R @Original_email IS NULL AND email IS NULL) AND (letrehozva = @Original_letrehoz" +
				"va OR @Original_letrehozva IS NULL AND letrehozva IS NULL) AND (torolve = @Origin" +
				"al_torolve OR @Original_torolve IS NULL AND torolve IS NULL); SELECT ID, Tipus, N" +
				"ev, email, cim, Telefon, letrehozva, torolve FROM tagok WHERE (ID = @ID)";
			this.sqlUpdateCommand3.Connection = this.sqlConnection1;
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Tipus", System.Data.SqlDbType.Int, 4, "Tipus"));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Nev", System.Data.SqlDbType.VarChar, 50, "Nev"));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@email", System.Data.SqlDbType.VarChar, 50, "email"));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@cim", System.Data.SqlDbType.VarChar, 100, "cim"));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Telefon", System.Data.SqlDbType.VarChar, 50, "Telefon"));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@letrehozva", System.Data.SqlDbType.DateTime, 8, "letrehozva"));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@torolve", System.Data.SqlDbType.DateTime, 8, "torolve"));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_ID", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, 0, 0, "ID", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_Nev", System.Data.SqlDbType.VarChar, 50, System.Data.ParameterDirection.Input, 0, 0, "Nev", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_Telefon", System.Data.SqlDbType.VarChar, 50, System.Data.ParameterDirection.Input, 0, 0, "Telefon", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_Tipus", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, 0, 0, "Tipus", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_cim", System.Data.SqlDbType.VarChar, 100, System.Data.ParameterDirection.Input, 0, 0, "cim", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_email", System.Data.SqlDbType.VarChar, 50, System.Data.ParameterDirection.Input, 0, 0, "email", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_letrehozva", System.Data.SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, 0, 0, "letrehozva", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_torolve", System.Data.SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, 0, 0, "torolve", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlUpdateCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int, 4, "ID"));
			// 
			// sqlDeleteCommand3
			// 
			this.sqlDeleteCommand3.CommandText = "DELETE FROM tagok WHERE (ID = @Original_ID) AND (Nev = @Original_Nev) AND (Telefo" +
				"n = @Original_Telefon OR @Original_Telefon IS NULL AND Telefon IS NULL) AND (Tipu" +
				"s = @Original_Tipus) AND (cim = @Original_cim OR @Original_cim IS NULL AND cim I" +
				"S NULL) AND (email = @Original_email OR @Original_email IS NULL AND email IS NUL" +
				"L) AND (letrehozva = @Original_letrehozva OR @Original_letrehozva IS NULL AND le" +
				"trehozva IS NULL) AND (torolve = @Original_torolve OR @Original_torolve IS NULL A" +
				"ND torolve IS NULL)";
			this.sqlDeleteCommand3.Connection = this.sqlConnection1;
			this.sqlDeleteCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_ID", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, 0, 0, "ID", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlDeleteCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_Nev", System.Data.SqlDbType.VarChar, 50, System.Data.ParameterDirection.Input, 0, 0, "Nev", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlDeleteCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_Telefon", System.Data.SqlDbType.VarChar, 50, System.Data.ParameterDirection.Input, 0, 0, "Telefon", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlDeleteCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_Tipus", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, 0, 0, "Tipus", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlDeleteCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_cim", System.Data.SqlDbType.VarChar, 100, System.Data.ParameterDirection.Input, 0, 0, "cim", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlDeleteCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_email", System.Data.SqlDbType.VarChar, 50, System.Data.ParameterDirection.Input, 0, 0, "email", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlDeleteCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_letrehozva", System.Data.SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, 0, 0, "letrehozva", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			this.sqlDeleteCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_torolve", System.Data.SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, 0, 0, "torolve", System.Data.DataRowVersion.Original, false, null, "", "", ""));
			// 
			// sqlDataAdapter_lista
			// 
			this.sqlDataAdapter_lista.DeleteCommand = this.sqlDeleteCommand3;
			this.sqlDataAdapter_lista.InsertCommand = this.sqlInsertCommand3;
			this.sqlDataAdapter_lista.SelectCommand = this.sqlSelectCommand4;
			this.sqlDataAdapter_lista.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                                                                                                           new System.Data.Common.DataTableMapping("Table", "tagok", new System.Data.Common.DataColumnMapping[] {
                                                                                                                                                                                                   new System.Data.Common.DataColumnMapping("ID", "ID"),
                                                                                                                                                                                                   new System.Data.Common.DataColumnMapping("Tipus", "Tipus"),
                                                                                                                                                                                                   new System.Data.Common.DataColumnMapping("Nev", "Nev"),
                                                                                                                                                                                                   new System.Data.Common.DataColumnMapping("email", "email"),
                                                                                                                                                                                                   new System.Data.Common.DataColumnMapping("cim", "cim"),
                                                                                                                                                                                                   new System.Data.Common.DataColumnMapping("Telefon", "Telefon"),
                                                                                                                                                                                                   new System.Data.Common.DataColumnMapping("letrehozva", "letrehozva"),
                                                                                                                                                                                                   new System.Data.Common.DataColumnMapping("torolve", "torolve")})});
			this.sqlDataAdapter_lista.UpdateCommand = this.sqlUpdateCommand3;
			// 
			// csop
			// 
			this.csop.Dock = System.Windows.Forms.DockStyle.Top;
			this.csop.Font = new System.Drawing.Font("Comic Sans MS", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.csop.Location = new System.Drawing.Point(0, 0);
			this.csop.Name = "csop";
			this.csop.Size = new System.Drawing.Size(402, 32);
			this.csop.TabIndex = 8;
			this.csop.Text = " csoporttagságának módosítása";
			this.csop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tagsag
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(402, 384);
			this.ControlBox = false;
			this.Controls.Add(this.csop);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.lb2);
			this.Controls.Add(this.lb1);
			this.Controls.Add(this.IDlabel);
			this.Controls.Add(this.bezar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "tagsag";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Csoporttagság módosítása";
			this.Load += new System.EventHandler(this.tagsag_Load);
			((System.ComponentModel.ISupportInitialize)(this.dstagsag1)).EndInit();
			this.ResumeLayout(false);

		}

		private void bezaras_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void button1_Click(object sender, System.EventArgs e) //Hozzáadás
		{
			
			// Current is taken as the ID of the group selected in lb2.
			BindingManagerBase csoportManager = this.BindingContext[dstagsag1.csoportok, "ID"];
			// Nothing is written if that group is already in _Table.
			if (dstagsag1._Table.Select("ID="+csoportManager.Current.ToString()).Length>0)
			{
				MessageBox.Show("Már benne van ebbe a csoportba egyszer!");
				return;
			}
			// The new row has CSID set to the group and ID set to the member; Update sends it
			// through sqlInsertCommand2.
			dstagsag1.csoporttagok.AddcsoporttagokRow((int)csoportManager.Current, Convert.ToInt32(IDlabel.Text));
			sqlDataAdapter_csoporttagok.Update(dstagsag1);
			// _Table is cleared before the refill so the list shows only the rows the query
			// returns.
			dstagsag1._Table.Clear();
			sqlDataAdapter_tagsag.Fill(dstagsag1);
			tagsag_Load(sender, e);
		}

		private void button2_Click(object sender, System.EventArgs e) //Torlés
		{
			BindingManagerBase csoportManager = this.BindingContext[dstagsag1._Table, "ID"];

			// The connection may be closed here, because the constructor's open connection is
			// closed at the end of each delete.
			if (sqlConnection1.State != ConnectionState.Open)
			{
				sqlConnection1.Open();
			}
			SqlCommand cmd = new SqlCommand("DELETE FROM csoporttagok WHERE ID=@ID AND CSID=@CSID",sqlConnection1);
			cmd.Parameters.AddWithValue("@ID", IDlabel.Text);
			cmd.Parameters.AddWithValue("@CSID", csoportManager.Current);
			cmd.ExecuteNonQuery();
			sqlConnection1.Close();
			dstagsag1._Table.Clear();
			sqlDataAdapter_tagsag.Fill(dstagsag1);
			tagsag_Load(sender, e);
		}

		private void tagsag_Load(object sender, System.EventArgs e)
		{
			// Each button is enabled only while the list it takes from has items.
			button1.Enabled = (lb2.Items.Count>0);
			button2.Enabled = (lb1.Items.Count>0);
		}

	}
}
