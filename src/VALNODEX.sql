CREATE TABLE tagok (
	ID int IDENTITY(1,1) PRIMARY KEY,
	Tipus int NOT NULL,
	Nev varchar(50) NOT NULL,
	email varchar(50) NULL,
	cim varchar(100) NULL,
	Telefon varchar(50) NULL,
	letrehozva datetime NULL,
	torolve datetime NULL
)
GO
CREATE TABLE csoporttagok (
	RID int IDENTITY(1,1) PRIMARY KEY,
	CSID int NOT NULL,
	ID int NOT NULL
)
GO
