-- Back end's database in MariaDB's dialect, reached through the SQL Server stand-in (stubs/SqlServer).
-- Creates the database, the user that DBCredential names, and what the sign-in uses.
CREATE DATABASE IF NOT EXISTS backend;
CREATE USER IF NOT EXISTS 'backend'@'localhost' IDENTIFIED BY 'backend';
CREATE USER IF NOT EXISTS 'backend'@'127.0.0.1' IDENTIFIED BY 'backend';
GRANT ALL PRIVILEGES ON backend.* TO 'backend'@'localhost', 'backend'@'127.0.0.1';
USE backend;

CREATE TABLE IF NOT EXISTS Users (
    UserId INT PRIMARY KEY,
    UserName VARCHAR(50) NOT NULL UNIQUE,
    Password VARCHAR(50) NOT NULL,
    UserEmailID VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS Menus (
    PageID INT PRIMARY KEY,
    PageName VARCHAR(100) NOT NULL,
    MenuName VARCHAR(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS UserRights (
    UserId INT NOT NULL,
    MenuId INT NOT NULL,
    PageID INT NOT NULL,
    AddRights INT NOT NULL,
    EditRights INT NOT NULL,
    DeleteRights INT NOT NULL,
    PRIMARY KEY (UserId, PageID)
);

INSERT IGNORE INTO Users VALUES (1, 'admin', 'admin', 'admin@example.com');
INSERT IGNORE INTO Menus VALUES (1, 'Default.aspx', 'Service Forms');
INSERT IGNORE INTO UserRights VALUES (1, 1, 1, 1, 1, 0);

DELIMITER //
-- The user, his menu rows and his rights rows; no rows for a wrong user or password.
CREATE OR REPLACE PROCEDURE UserLogin(IN LoginName VARCHAR(50), IN LoginPassword VARCHAR(50))
BEGIN
    SELECT UserId, UserName, UserEmailID FROM Users WHERE UserName = LoginName AND Password = LoginPassword;
    SELECT m.PageID, m.PageName, m.MenuName FROM Menus m
        JOIN UserRights r ON r.PageID = m.PageID
        JOIN Users u ON u.UserId = r.UserId
        WHERE u.UserName = LoginName AND u.Password = LoginPassword;
    SELECT r.UserId, r.MenuId, r.PageID, r.AddRights, r.EditRights, r.DeleteRights FROM UserRights r
        JOIN Users u ON u.UserId = r.UserId
        WHERE u.UserName = LoginName AND u.Password = LoginPassword;
END //
DELIMITER ;
