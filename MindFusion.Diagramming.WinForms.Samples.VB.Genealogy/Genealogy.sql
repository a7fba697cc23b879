-- The Genealogy database: people, and the saved family tree diagram.
CREATE TABLE Person (
	ID INTEGER PRIMARY KEY AUTOINCREMENT,
	Name VARCHAR(100),
	BirthDate DATETIME,
	Photo BLOB,
	Parent1 INTEGER,
	Parent2 INTEGER,
	Male BOOLEAN NOT NULL DEFAULT 0
);
CREATE TABLE FlowChart (
	ID INTEGER PRIMARY KEY AUTOINCREMENT,
	FlowChart TEXT
);
